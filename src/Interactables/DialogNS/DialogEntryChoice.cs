namespace Interactables.DialogNS
{
    /// <summary>
    /// Forwards show, finish and hide to yes or no according to the condition flag. Its own text
    /// chain is never started.
    /// </summary>
    public class DialogEntryChoice : DialogEntry
    {
        public string condition;

        public DialogEntry yes;
        public DialogEntry no;

        public override void ShowEntry(DialogEntry previousEntry)
        {
            if (GameManager.Instance.WasEventTriggered(condition))
            {
                yes.ShowEntry(previousEntry);
            }
            else
            {
                no.ShowEntry(previousEntry);
            }
        }

        /// <summary>
        /// The condition is checked again on every call. If the chosen branch sets it in between,
        /// for example through triggersEvent, finish and hide go to the other branch.
        /// </summary>
        public override void EntryFinished()
        {
            if (GameManager.Instance.WasEventTriggered(condition))
            {
                yes.EntryFinished();
            }
            else
            {
                no.EntryFinished();
            }
        }

        public override void HideEntry()
        {
            if (GameManager.Instance.WasEventTriggered(condition))
            {
                yes.HideEntry();
            }
            else
            {
                no.HideEntry();
            }
        }
    }
}
