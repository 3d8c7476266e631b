/*
 * Shows dialogs that take a typed context object, defines small context payloads, and provides a
 * loading panel. StartLoading and EndLoading share one static panel, so repeated starts open only
 * one. ShowDialog instead opens a separate panel that a coroutine closes after a delay before
 * running a callback.
 */
using UnityEngine;
using System;
using System.Collections;

public class Dialog<T> : Dialog where T : DialogContext
{
    protected T dialogContext;

    public Dialog()
    {
        
    }

    public void ShowWithContext(T context)
    {
        // The context is stored first so it is already set when Show runs.
        SetContext(context);
        Show();
    }

    protected void SetContext( T context)
    {
        this.dialogContext = context;
    }
}

#region SpinReward Dialog
public class SpinRewardDialogContext : DialogContext
{
    public bool IsGuideSpin = false;
    public bool DisableSpinAgain = false;
    public bool PopupWithAnimation = false;
    public bool isBackHome = false;

    public SpinRewardDialogContext():base(null)
    {
    }
}
#endregion

#region Attack Dialog
public class AttackWinDialogContext : DialogContext
{
    public int level = 0;
    
    public AttackWinDialogContext(int level):base(null)
    {
        this.level = level;
    }
}

#endregion


#region LoadingDialog
public class LoadingDialog:Dialog
{
    private static LoadingDialog loadingPanel;
    public static void ShowDialog(float dismissTime, Action dismissCallback)
    {
        // This panel is not kept in loadingPanel, so EndLoading cannot close it; only the timer
        // does.
        LoadingDialog dialog = (LoadingDialog)DialogUtil.ShowDialog("LoadingPanel");
        dialog.StartAutoDismiss(dismissTime, dismissCallback);
    }

    public static void StartLoading()
    {
        // Extra starts are ignored, so a single EndLoading closes the panel however many starts
        // came before.
        if(loadingPanel!=null)
        {
            return;
        }
        loadingPanel = (LoadingDialog)DialogUtil.ShowDialog("LoadingPanel");
    }

    public static void EndLoading()
    {
        if(loadingPanel != null)
        {
            loadingPanel.Close();
            // Clearing it lets the next StartLoading open a new panel.
            loadingPanel = null;
        }
    }

    public override bool Closable()
    {
        return false;
    }

    void StartAutoDismiss(float dismissTime, Action dismissCallback)
    {
        StartCoroutine(AutoDismiss(dismissTime, dismissCallback));
    }

    IEnumerator AutoDismiss(float dismissTime, Action dismissCallback)
    {
        yield return new WaitForSeconds(dismissTime);
        // The panel closes before the callback is invoked.
        Close();
        if(dismissCallback!=null)
        {
            dismissCallback();
        }
    }
}
#endregion
