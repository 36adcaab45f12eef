/*
 * Static helpers shared by gameplay code: array removal and shuffling, grenade launch speed from
 * distance, digit grouping for amounts, a signed angle around an axis, an on-screen check before
 * enemies shoot, and the closest point on a segment.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class Functions {
	public static T[] RemoveAt<T>(this T[] source, int index)
    {
        // Returns a new array one shorter and leaves the source unchanged. It requires 0 <= index
        // < Length. For [a,b,c,d] with index 1, the first copy takes [a] and the second copies c
        // and d into slots 1 and 2, giving [a,c,d].
        T[] dest = new T[source.Length - 1];
        if (index > 0) System.Array.Copy(source, 0, dest, 0, index);

        if (index < source.Length - 1) System.Array.Copy(source, index + 1, dest, index, source.Length - index - 1);

        return dest;
    }
	
	public static float CountGrenadeVelocity(Vector3 startPoint, Vector3 endPoint) {
		float tempVelocity = 0f;
		// The speed is the distance times a factor that shrinks in bands as the distance grows. At
		// 30 units the factor is 1.15, giving 34.5. At 100 units it is 0.65, giving 65.
		float tempDistance = Vector3.Distance(startPoint, endPoint);
		if (tempDistance <= 20) {
			tempVelocity = tempDistance * 1.35f;
		}
		else if (tempDistance > 20 && tempDistance <= 25) {
			tempVelocity = tempDistance * 1.25f;
		}
		else if (tempDistance > 25 && tempDistance <= 35) {
			tempVelocity = tempDistance * 1.15f;
		}
		else if (tempDistance > 35 && tempDistance <= 45) {
			tempVelocity = tempDistance * 1.05f;
		}
		else if (tempDistance > 45 && tempDistance <= 55) {
			tempVelocity = tempDistance * 0.95f;
		}
		else if (tempDistance > 55 && tempDistance <= 65) {
			tempVelocity = tempDistance * 0.85f;
		}
		else if (tempDistance > 65 && tempDistance <= 75) {
			tempVelocity = tempDistance * 0.8f;
		}
		else if (tempDistance > 75 && tempDistance <= 90) {
			tempVelocity = tempDistance * 0.7f;
		}
		else if (tempDistance > 90) {
			tempVelocity = tempDistance * 0.65f;
		}
		return tempVelocity;
	}
	
	public static T[] Shuffle<T>(T[] originalArray)
	{
		System.Collections.SortedList newSortedList = new System.Collections.SortedList();
		
		// assign a random int key for every element in the original array
		// and place it in the new sorted list
		for (int i=0; i <= originalArray.GetUpperBound(0); i++)
		{
			// Each element gets a distinct random key from 1 to 999. SortedList orders its values
			// by key, so reading them back yields a random order.
			int rIndex = Random.Range(1, 1000);
			while (newSortedList.ContainsKey(rIndex)) 
			{
				rIndex = Random.Range(1, 1000);
			}
			newSortedList.Add(rIndex, originalArray[i]);
		}
		
		// copy the shuffled items into a new array
		T[] returnArray = new T[originalArray.Length];
		newSortedList.Values.CopyTo(returnArray, 0);
		
		return returnArray;
	}
	
	public static int GetRandomIndexFromArray(int lenght) {
		int tempIndex = Random.Range(0, lenght);
		return tempIndex;
	}
	
	public static string GetSpaceToCPAmount(this string tempString) {
		
		string tempVar = string.Empty;
		int tempCounter = 0;
		for (int i = tempString.Length -1; i >= 0; i--) {
			// Adds a space before every fourth character counted from the right, so "1234567"
			// becomes "1 234 567".
			if (tempCounter != 0 && tempCounter % 3 == 0) {
				tempVar = " " + tempVar;
			}
			tempVar = tempString[i] + tempVar;
			tempCounter++;
		}
		
		return tempVar;
	}
	
	public static string GetSpaceToCPAmountGame(this string tempString) {
		
		string tempVar = string.Empty;
		int tempCounter = 0;
		// Copies the characters back in their original order without inserting any spaces.
		for (int i = tempString.Length -1; i >= 0; i--) {
			tempVar = tempString[i] + tempVar;
			tempCounter++;
		}
		
		return tempVar;
	}
	
	public static float AngleAroundAxis(Vector3 dirA, Vector3 dirB, Vector3 axis) {
		// Project A and B onto the plane orthogonal target axis
		dirA = dirA - Vector3.Project(dirA, axis);
		dirB = dirB - Vector3.Project(dirB, axis);
			
		// target angle between the 2 vectors
		float angle = Vector3.Angle(dirA, dirB);
			
		// do we need to make the angle negative by checking the sign of the Dot product between
		// one of the vectors vs. the Cross product of both vectors
		return angle * (Vector3.Dot(axis, Vector3.Cross(dirA, dirB)) < 0 ? -1 : 1);
	}
	
	public static bool CheckCanEnemyShoot(Vector3 worldToViewport, GameSettings.EnemyCancelShootingType type) {
		switch (type) {
			case GameSettings.EnemyCancelShootingType.Character:
				// Takes viewport coordinates. z > 0 means the point is in front of the camera.
				// Characters must sit inside the screen with a 3% margin at the sides and top,
				// while vehicles may sit slightly outside it. Any other type returns false.
				if (worldToViewport.x > 0.03f && worldToViewport.x < 0.97f && worldToViewport.y > 0f && worldToViewport.y < 0.97f && worldToViewport.z > 0f) {
					return true;
				}
				break;
			case GameSettings.EnemyCancelShootingType.Vehicle:
				if (worldToViewport.x > -0.03f && worldToViewport.x < 1.03f && worldToViewport.y > -0.015f && worldToViewport.y < 1.03f && worldToViewport.z > 0f) {
					return true;
				}
				break;
		}
		return false;
	}
	
	public static Vector3 ClosestPointOnLine(Vector3 vA, Vector3 vB, Vector3 vPoint)
	{
		// t is the length of the projection of vPoint - vA onto the direction from A to B, and the
		// result is clamped to the segment. For A(0,0,0), B(10,0,0) and P(4,3,0), t is 4, giving
		// (4,0,0). A point behind A returns A.
		var vVector1 = vPoint - vA; 
			var vVector2 = (vB - vA).normalized;
			
			var d = Vector3.Distance(vA, vB);
			var t = Vector3.Dot(vVector2, vVector1);
			
			if (t <= 0) return vA;
			if (t >= d) return vB;
			
			var vVector3 = vVector2 * t;
			
			var vClosestPoint = vA + vVector3;
			
			
			return vClosestPoint;
	}
	
}
