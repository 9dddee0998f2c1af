/*
 * Walks a conclusion template one entry at a time. The only state is entryIndex, which GoToEntry
 * alone changes, rebuilding the phrase list each time. Next reads the current selection before it
 * moves on. Text is only ever appended to the conclusion and never removed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ralvidor.CommonData;

namespace Ralvidor.EEG9
{
    /// <summary>
    /// Writes a record's conclusion step by step over a conclusion template: each entry puts its
    /// text command into the conclusion and offers its prompts as phrases to pick (several when
    /// the entry allows it); Next adds the picked phrases and follows the entry's branch, or goes
    /// to the following entry, until the END label or the last entry.
    /// </summary>
    internal class ConclusionTemplateWindow : DocumentWindow
    {
        private readonly ConclusionTemplate template;
        /// <summary>
        /// The index stays -1 only until the constructor calls GoToEntry(0).
        /// </summary>
        private int entryIndex = -1;

        private readonly TextBox textConclusion = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
        private readonly ListBox listPhrases = new ListBox { Dock = DockStyle.Bottom, Height = 120 };
        private readonly Button buttonNext = new Button { Dock = DockStyle.Bottom, Text = ">" };

        public ConclusionTemplateWindow(DocumentForm form, String SessionID, ConclusionTemplate Template)
            : base(form, SessionID)
        {
            template = Template;
            // With a null template the title is empty, CurrentEntry stays null and the Next button
            // starts disabled.
            Text = (Template == null) ? String.Empty : Template.Parameters.Name;
            buttonNext.Click += (s, e) => Next();
            Controls.Add(textConclusion);
            Controls.Add(listPhrases);
            Controls.Add(buttonNext);
            GoToEntry(0);
        }

        /// <summary>The conclusion written so far.</summary>
        public string Conclusion { get { return textConclusion.Text; } }

        private ConclusionTemplateEntry CurrentEntry
        {
            // Any index outside 0..Count-1 yields null. This covers -1 from a label that is not
            // found and Count from the END label, and it disables Next.
            get { return (template != null && entryIndex >= 0 && entryIndex < template.Entries.Count) ? template.Entries[entryIndex] : null; }
        }

        private void GoToEntry(int Index)
        {
            entryIndex = Index;
            listPhrases.Items.Clear();
            ConclusionTemplateEntry entry = CurrentEntry;
            buttonNext.Enabled = entry != null;
            if (entry == null)
                return;
            // MultiSimple lets each click toggle a phrase on or off, so several can be picked. One
            // allows a single phrase.
            listPhrases.SelectionMode = entry.MultiEnabled ? SelectionMode.MultiSimple : SelectionMode.One;
            foreach (ConclusionTemplateOperator op in entry.Operators)
            {
                // Text commands go into the conclusion at once, on a new line. Prompts, multi
                // prompts and optional branches become pickable phrases, with a null action shown
                // as an empty line.
                if (op.Code == OperatorCode.TextCmd || op.Code == OperatorCode.TextMultiCmd)
                    Append(op.Action, true);
                else if (op.Code == OperatorCode.TextPrompt || op.Code == OperatorCode.TextMultiPrompt || op.Code == OperatorCode.ActionOptionalBranch)
                    listPhrases.Items.Add(op.Action ?? String.Empty);
            }
        }

        private void Next()
        {
            ConclusionTemplateEntry entry = CurrentEntry;
            if (entry == null)
                return;
            List<string> picked = new List<string>();
            foreach (object item in listPhrases.SelectedItems)
                picked.Add(item.ToString());
            if (picked.Count > 0)
                Append(String.Join(entry.AutoPunctEnabled ? ", " : " ", picked.ToArray()), false);

            int next = entryIndex + 1;
            // Only the first branch that jumps to a label is followed. Without one, the next entry
            // in order is shown.
            ConclusionTemplateOperator branch = entry.Operators.Find(x => x.Code == OperatorCode.ActionBranch && x.ActionOperator != null && x.ActionOperator.Code == OperatorCode.ActionToLabel);
            if (branch != null)
                next = (branch.ActionOperator.Action == ConclusionTemplate.ENDLabel) ? template.Entries.Count : template.Entries.FindIndex(x => x.Label == branch.ActionOperator.Action);
            GoToEntry(next);
        }

        private void Append(string Text, bool NewLine)
        {
            if (String.IsNullOrEmpty(Text))
                return;
            // The separator is added only after existing text, so the conclusion never starts with
            // a blank line or a space.
            if (textConclusion.TextLength > 0)
                textConclusion.AppendText(NewLine ? Environment.NewLine : " ");
            textConclusion.AppendText(Text);
        }
    }
}
