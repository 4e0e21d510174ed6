namespace Interactables.DialogNS
{
    /// <summary>
    /// Shows yes or no according to the condition flag, and forwards finish and hide to the branch
    /// it showed. Its own text chain is never started.
    /// </summary>
    public class DialogEntryChoice : DialogEntry
    {
        public string condition;

        public DialogEntry yes;
        public DialogEntry no;

        private bool _showsYes;

        public override void ShowEntry(DialogEntry previousEntry)
        {
            _showsYes = GameManager.Instance.WasEventTriggered(condition);
            if (_showsYes)
            {
                yes.ShowEntry(previousEntry);
            }
            else
            {
                no.ShowEntry(previousEntry);
            }
        }

        /// <summary>
        /// Goes to the branch that ShowEntry chose, even if that branch has set the condition in
        /// between, for example through triggersEvent.
        /// </summary>
        public override void EntryFinished()
        {
            if (_showsYes)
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
            if (_showsYes)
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
