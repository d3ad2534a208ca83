/// <summary>
/// Callback types of the game's framework.
/// </summary>
public delegate void TypeEventHandler(string type, object data = null);

public delegate void EventHandler(object sender);

public delegate void VoidEventHandler();

/// <summary>
/// Called when an Alert closes; detail is the CloseAlertType of the button pressed.
/// </summary>
public delegate void CloseEventHandler(uint detail);

public delegate void NotificationObserver(object data);

public delegate void SenderDataEventHandler(object sender, object data);
