using System;

namespace BeastBreaker.Shared
{
    /// <summary>
    /// One option offered by a ChoiceViewController: its label, what choosing it does, and whether it is preselected.
    /// </summary>
    public class Choice
    {
        public string label;
        public Action onChosen;
        public bool isDefault;

        public Choice(string label, Action onChosen, bool isDefault)
        {
            this.label = label;
            this.onChosen = onChosen;
            this.isDefault = isDefault;
        }
    }
}
