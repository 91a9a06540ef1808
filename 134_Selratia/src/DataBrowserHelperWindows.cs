using System;
using System.Windows.Forms;

namespace Selratia
{
    public class DataBrowserHelperWindows : DataBrowserHelper
    {
        /// <summary>
        /// Returns TRUE if the label name already exist as a children of a parentnode.
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="label"></param>
        /// <returns></returns>
        public static bool NodeTextAlreadyExist(TreeNode parentNode, string label)
        {
            // Each child is compared with the trimmed label, so a label with extra spaces still
            // matches an existing node; a null label matches no node whose text is non-null.
            for (int i = 0; i < parentNode.Nodes.Count; i++)
            {
                if (parentNode.Nodes[i].Text == label?.Trim())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// If the label name already exist it returns a different labelname with the count operation.
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="labelOrigin"></param>
        /// <param name="label"></param>
        /// <param name="start"></param>
        /// <returns></returns>
        public static string GetNodeTextWithCount(TreeNode parentNode, string labelOrigin, string label, int start)
        {
            // On a match the label becomes "labelOrigin (start)" and the search restarts with
            // start plus one. Example: with children "A" and "A (1)", passing "A" with start 1
            // returns "A (2)". The label must not be null.
            for (int i = 0; i < parentNode.Nodes.Count; i++)
            {
                if (parentNode.Nodes[i].Text == label.Trim())
                {
                    label = labelOrigin + " " + "(" + start.ToString() + ")";
                    start++;
                    // The recursion repeats until no child matches; the outer loop then goes on
                    // with the new label, which the recursive call already checked.
                    label = GetNodeTextWithCount(parentNode, labelOrigin, label, start);
                }
            }
            return label;
        }

    }
}
