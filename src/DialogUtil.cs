/*
 * Loads the named dialog prefab from Resources under Dialogs, puts a copy in the scene, shows it
 * and returns the copy; the context variant also hands over a context.
 */
using UnityEngine;

/// <summary>
/// Opens the dialog prefabs kept under Resources/Dialogs.
/// </summary>
public static class DialogUtil
{
    public static Dialog ShowDialog(string name)
    {
        Dialog dialog = Object.Instantiate(Resources.Load<Dialog>("Dialogs/" + name));
        dialog.Show();
        return dialog;
    }

    public static Dialog<T> ShowDialogWithContext<T>(string name, T context) where T : DialogContext
    {
        // Throws InvalidCastException when the prefab's Dialog is not a Dialog<T> of the asked T.
        var dialog = (Dialog<T>)Object.Instantiate(Resources.Load<Dialog>("Dialogs/" + name));
        dialog.ShowWithContext(context);
        return dialog;
    }
}
