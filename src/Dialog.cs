/*
 * Base of the pop-up dialogs that DialogManager keeps. OnInit runs once before the first OnPop,
 * OnPop at every pop with the pop's arguments. Hide, also run by the ButtonClose every dialog
 * has, deactivates the dialog and then calls OnHideDynamic once with it.
 */
using System;

public class Dialog : BaseView
{
    public Action<Dialog> OnHideDynamic;

    private bool isInit;

    public void Pop(object[] args)
    {
        gameObject.SetActive(true);
        // The newest dialog is drawn and hit above the others.
        transform.SetAsLastSibling();
        if (!isInit)
        {
            isInit = true;
            OnInit(args);
        }
        OnPop(args);
    }

    protected virtual void OnInit(object[] args = null)
    {
    }

    protected virtual void OnPop(params object[] args)
    {
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        Action<Dialog> onHide = OnHideDynamic;
        OnHideDynamic = null;
        onHide?.Invoke(this);
    }

    private void OnButtonClose()
    {
        Hide();
    }
}
