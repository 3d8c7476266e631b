using UnityEngine;

/// <summary>
/// Base of every dialog: Show activates it, Close destroys it, and the back key closes it when it is
/// closable.
/// </summary>
public class Dialog : MonoBehaviour
{
    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        Destroy(gameObject);
    }

    public virtual bool Closable()
    {
        return true;
    }

    protected virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && Closable())
        {
            Close();
        }
    }
}
