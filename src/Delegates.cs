public delegate void TypeEventHandler(string type, object data = null);

public delegate void EventHandler(object sender);

public delegate void VoidEventHandler();

/// <summary>
/// Called when an Alert closes; detail is the CloseAlertType of the button pressed.
/// </summary>
public delegate void CloseEventHandler(uint detail);

public delegate void NotificationObserver(object data);

/// <summary>
/// A choice handed back to its asker: type names it, sender is the chooser's own value, data the choice.
/// </summary>
public delegate void TypeSenderDataHandler(string type, object sender, object data);
public delegate void SenderDataEventHandler(object sender, object data);
