/*
 * Runs a horizontal swipe carousel over this object's children. Dragging moves the strip with the
 * pointer. Release snaps one step left or right with an iTween move, and when the move finishes
 * TransitionComplete recenters the strip on its middle child. It then rewrites each child's number
 * label from globalSelector, which makes a fixed set of children look like an endless loop of
 * itemCount entries.
 */
using System;
using System.Collections;
using UnityEngine;


public class SliderSystem : MonoBehaviour
{
    /// <summary>
    /// Pixel threshold for the last frame's pointer movement that counts as a flick. It is also
    /// passed as the iTween speed.
    /// </summary>
    private const int DELTA_BOUND = 15;

    private int currentSelection = 0;
    private Vector3 lastPoint;
    private Vector3 startPoint;
    private Vector3 mouseStart;
    /// <summary>
    /// Holds the last nonzero per-frame pointer movement, so the release check sees the final flick
    /// direction even if the pointer stood still on the release frame.
    /// </summary>
    private Vector3 mouseDelta;
    private bool isButtonDown = false;
    /// <summary>
    /// Logical index into the itemCount entries. It is kept in range by the wrap at the end of
    /// Update and used to label the children.
    /// </summary>
    private int globalSelector = 0;
    private ArrayList listItems;

    private bool isInfinitive = true;
    private int itemCount = 8; // kit count
    // Use this for initialization
    void Start()
    {
        int itemsCount = this.transform.GetChildCount();
        listItems = new ArrayList();

        for (int i = 0; i < itemsCount; i++)
        {
            listItems.Add(transform.GetChild(i));
        }
     
        // Sorting happens before the middle index is chosen, so the centring below depends on the
        // order the comparer produces.
        listItems.Sort(new StructComparer());
        globalSelector = 0;
        if(isInfinitive)
        {
            currentSelection = itemsCount / 2;

            // Moving the parent by the negative local x of the middle child puts that child at
            // world x 0.
            float positionX = -((Transform)listItems[currentSelection]).localPosition.x;
            Vector3 pos = new Vector3(positionX, transform.position.y, transform.position.z);
            transform.position = pos;
        }
	
        TransitionComplete();
    }

    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            isButtonDown = true;
            lastPoint = Input.mousePosition; 
            mouseStart = lastPoint;
            mouseDelta = Vector3.zero;
            startPoint = -((Transform)listItems[currentSelection]).localPosition;
        }
    
        if(isButtonDown == true)
        {
            Vector3 delta = Input.mousePosition - lastPoint;
            if(delta.x != 0)
            {
                mouseDelta = delta;
            }
       
            delta.y = 0;
           
            // Converts a pixel offset to world units at the camera's distance from the z = 0
            // plane, so the strip follows the pointer one to one horizontally.
            Vector3 v1 = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, -Camera.main.transform.position.z));
            Vector3 v2 = Camera.main.ScreenToWorldPoint(new Vector3(delta.x, 0, -Camera.main.transform.position.z));
       
            transform.position += (v2 - v1);
            lastPoint = Input.mousePosition;
        }
    
        if(Input.GetMouseButtonUp(0))
        {
            isButtonDown = false;
            // Moves to the next item on a leftward flick over 15 px or a leftward drag over a
            // quarter of the screen. The rightward drag needs a third of the screen instead.
            if(mouseDelta.x < -DELTA_BOUND || (mouseStart.x - lastPoint.x) > (Screen.width/4))
            {
                if(currentSelection < (transform.GetChildCount() - 1))
                {
                    currentSelection++;
                    globalSelector++;
                    // The snap target is 12 world units per step, measured from the current
                    // selection.
                    startPoint.x = -(currentSelection * 12);
                }    
            }
            else
            {
                if(mouseDelta.x > DELTA_BOUND || (lastPoint.x - mouseStart.x) > (Screen.width /3))
                {
                    if(currentSelection >= 1)
                    {
                        globalSelector--;
                        currentSelection--;
                        startPoint.x = -(currentSelection * 12);
                    }
                }
            }
            
            // Starts the snap move. TransitionComplete runs when it finishes and undoes the
            // position change by recentering.
            iTween.MoveTo(gameObject, iTween.Hash("x", startPoint.x, "easeType", "easeOutBounce", "speed", DELTA_BOUND,
                                                   "oncomplete", "TransitionComplete"));
        }
        
        // Wraps the logical index by one lap. For example, -1 becomes 7 with itemCount 8.
        if(globalSelector < 0)
        {
            globalSelector = itemCount + globalSelector;
        }
        
        if(globalSelector > itemCount)
        {
            globalSelector = globalSelector - itemCount;
        }
    }

    private void TransitionComplete()
    {
        // Resets the selection to the middle child, so the physical strip never leaves the centre.
        // Only globalSelector carries the change.
        currentSelection = transform.GetChildCount() / 2;
        
        float positionX = -((Transform)listItems[currentSelection]).localPosition.x;
        Vector3 pos = new Vector3(positionX, transform.position.y, transform.position.z);
        transform.position = pos;
        
		for(int i = 0; i < transform.GetChildCount(); i++)
        {
            int selector = 1;
            // Labels start two below globalSelector, so with five children the middle one shows
            // globalSelector. Example: globalSelector 0 gives 6, 7, 0, 1, 2.
            selector = globalSelector - 2 + i;
             
            if(selector > (itemCount - 1))
            {
                selector = selector - itemCount;
            }
            
            if(selector < 0)
            {
                selector = itemCount + selector;
            }
            // Expects each item's first child to carry a TextMesh.
            TextMesh text = ((Transform)listItems[i]).GetChild(0).gameObject.GetComponent<TextMesh>();
            text.text = selector.ToString();
        }
    }
}
