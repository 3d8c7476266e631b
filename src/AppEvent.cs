/// <summary>
/// An event sent through the EventDispatcher, by name.
/// </summary>
public class AppEvent
{
    public AppEvent(string name)
    {
        Name = name;
    }

    public string Name { get; private set; }
}

/// <summary>
/// An event that carries a value.
/// </summary>
public class AppEvent<T> : AppEvent
{
    public AppEvent(string name, T data) : base(name)
    {
        Data = data;
    }

    public T Data { get; private set; }
}
