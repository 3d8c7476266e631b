/// <summary>
/// Holds an optional origin string for a dialog; only subclasses can reassign it.
/// </summary>
public class DialogContext
{
    public DialogContext(string from = null)
    {
        From = from;
    }
    public string From { get; protected set; }
}
