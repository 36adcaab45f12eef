public delegate void PopupCallMethod(PopupResult result);
