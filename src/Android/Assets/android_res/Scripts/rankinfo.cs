public enum rankinfo
{
	none,
	id,
	money
}
