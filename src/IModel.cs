/// <summary>
/// Lets screens add and remove handlers for a model's named notifications.
/// </summary>
public interface IModel
{
    void AddObserver(string type, NotificationObserver observer);

    void RemoveObserver(string type, NotificationObserver observer);
}
