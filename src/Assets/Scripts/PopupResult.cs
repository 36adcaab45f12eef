public enum PopupResult
{
	OK,
	Close,
	Cancel
}
