/*
 * Shows dialogs stacked on top of each other and keeps their draw depth in order. ShowDialog
 * activates a named TemplateDialog, plays its show animation, pushes it on a stack shared by all
 * instances and raises the depth of its widgets and panels by an amount that grows with stack
 * height. The static Hide undoes the top entry: it plays a hide animation, schedules the matching
 * depth reduction and a disable for when that animation ends, and pops at once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ExpressionCommandShowDialog : ExpressionCommand
{
    private enum SetDepthOperation
    {
        Add,
        Sub,
    }

    /// <summary>
    /// The n-th stacked dialog gets DepthBase + DepthOffset * n: the first gets +1020 and the
    /// second +1040, so each new dialog draws above the ones beneath it.
    /// </summary>
    private const int DepthBase = 1000;
    private const int DepthOffset = 20;

    /// <summary>
    /// This is static, so every instance and the static Hide share one stack of open dialogs.
    /// </summary>
    private static Stack<TemplateDialog> mDialogStack = new Stack<TemplateDialog>();

    private TemplateDialog mCurrentDialog;

    public ExpressionCommandShowDialog() { }

    protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
    {
        switch(input.Count())
        {
            case 2:
                ShowDialog(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString);
                break;
            default:
                Debug.LogError(string.Format("ExpressionCommandShowDialog '{0}' has incorrect parameters", name));
                break;
        }
    }

    public void ShowDialog(string showDialogName, string showDialogAnimation)
    {
        if(mCurrentDialog == null)
            mCurrentDialog = TemplateRoot.Instance.FindTemplate<TemplateDialog>(showDialogName);
        if(mCurrentDialog != null)
        {
            mCurrentDialog.gameObject.SetActive(true);
            mCurrentDialog.ShownAfter(UTGameObject.Play(mCurrentDialog.gameObject, TemplateResource.FindResource(showDialogAnimation).AsAnimation).length);

            mDialogStack.Push(mCurrentDialog);

            // The push comes first so Count already includes this dialog; this offset is the one
            // Hide later subtracts.
            SetDepth(mCurrentDialog.gameObject, DepthBase + (DepthOffset * mDialogStack.Count), SetDepthOperation.Add);
        }
        else
            Debug.LogError(string.Format("ExpressionCommandShowDialog '{0}' can't find menu: {1}", name, showDialogName));
    }

    public static void Hide(string hideDialogAnimation)
    {
        if(!mDialogStack.Any()) return;

        float duration = UTGameObject.Play(mDialogStack.Peek().gameObject, TemplateResource.FindResource(hideDialogAnimation).AsAnimation).length;
        // Count is read before the Pop below, so with two dialogs open the top one loses 1040, the
        // same amount it gained. The subtraction waits until the hide animation has finished.
        mDialogStack.Peek().ExecuteAfter(new DepthManager(mDialogStack.Peek().gameObject, DepthBase + (DepthOffset * mDialogStack.Count()), SetDepthOperation.Sub), duration);
        mDialogStack.Peek().DisableAfter(duration);

        mDialogStack.Pop();
    }

    //////////////////////////////////////////////////////////////////////////////
    // Private Function
    //////////////////////////////////////////////////////////////////////////////

    private class DepthManager : ICommand
    {
        private GameObject mGO;
        private int mDepthOffset;
        private SetDepthOperation mOP;

        public DepthManager(GameObject go, int depthOffset, SetDepthOperation op)
        {
            mGO = go;
            mDepthOffset = depthOffset;
            mOP = op;
        }

        public List<IParameter> Parameters
        {
            get { return null; }
        }

        public void Execute()
        {
            SetDepth(mGO, mDepthOffset, mOP);
        }
    }

    /// <summary>
    /// Walks go and all its descendants recursively, adding or subtracting the same offset on every
    /// UIWidget and UIPanel component found.
    /// </summary>
    private static void SetDepth(GameObject go, int depthOffset, SetDepthOperation op)
    {
        UIWidget[] widegets = go.GetComponents<UIWidget>();
        foreach(UIWidget widegt in widegets)
        {
            if(op == SetDepthOperation.Add)
                widegt.depth += depthOffset;
            else
                widegt.depth -= depthOffset;
        }

        UIPanel[] panels = go.GetComponents<UIPanel>();
        foreach(UIPanel panel in panels)
        {
            if(op == SetDepthOperation.Add)
                panel.depth += depthOffset;
            else
                panel.depth -= depthOffset;
        }

        foreach(Transform t in go.transform)
        {
            SetDepth(t.gameObject, depthOffset, op);
        }
    }
}
