// Stand-in for the DevExpress XtraWizard control: its pages shown one at a time in a plain WinForms panel, with Back, Next/Finish and Cancel buttons.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraWizard
{
    /// <summary>A page: its controls, captions and which buttons it allows. Visible tells whether the wizard steps on it.</summary>
    public class BaseWizardPage : Panel
    {
        bool allowNext = true, allowBack = true, allowCancel = true, visible = true;
        string descriptionText;
        public WizardControl Wizard { get; internal set; }
        public bool AllowNext { get { return allowNext; } set { allowNext = value; Changed(); } }
        public bool AllowBack { get { return allowBack; } set { allowBack = value; Changed(); } }
        public bool AllowCancel { get { return allowCancel; } set { allowCancel = value; Changed(); } }
        public new bool Visible { get { return visible; } set { visible = value; Changed(); } }
        public string DescriptionText { get { return descriptionText; } set { descriptionText = value; Changed(); } }
        public override string Text { get { return base.Text; } set { base.Text = value; Changed(); } }
        internal void Show(bool shown) { base.Visible = shown; }
        protected void Changed() { if (Wizard != null) Wizard.UpdateButtons(); }
    }

    public class WizardPage : BaseWizardPage { }

    public class WelcomeWizardPage : BaseWizardPage
    {
        string introductionText, proceedText;
        public string IntroductionText { get { return introductionText; } set { introductionText = value; Changed(); } }
        public string ProceedText { get { return proceedText; } set { proceedText = value; Changed(); } }
    }

    public class CompletionWizardPage : BaseWizardPage
    {
        string finishText, proceedText;
        public string FinishText { get { return finishText; } set { finishText = value; Changed(); } }
        public string ProceedText { get { return proceedText; } set { proceedText = value; Changed(); } }
    }

    public class WizardPageCollection : List<BaseWizardPage>
    {
        readonly WizardControl owner;
        public WizardPageCollection(WizardControl owner) { this.owner = owner; }
        public new void AddRange(IEnumerable<BaseWizardPage> pages) { foreach (BaseWizardPage page in pages) Add(page); }
        public new void Add(BaseWizardPage page) { base.Add(page); page.Wizard = owner; owner.PageAdded(page); }
    }

    public enum Direction { Forward, Backward }

    public class WizardPageChangingEventArgs : CancelEventArgs
    {
        public WizardPageChangingEventArgs(BaseWizardPage prevPage, BaseWizardPage page, Direction direction) { PrevPage = prevPage; Page = page; Direction = direction; }
        public BaseWizardPage PrevPage { get; private set; }
        public BaseWizardPage Page { get; set; }
        public Direction Direction { get; private set; }
    }
    public delegate void WizardPageChangingEventHandler(object sender, WizardPageChangingEventArgs e);

    public class WizardPageChangedEventArgs : EventArgs
    {
        public WizardPageChangedEventArgs(BaseWizardPage prevPage, BaseWizardPage page, Direction direction) { PrevPage = prevPage; Page = page; Direction = direction; }
        public BaseWizardPage PrevPage { get; private set; }
        public BaseWizardPage Page { get; private set; }
        public Direction Direction { get; private set; }
    }
    public delegate void WizardPageChangedEventHandler(object sender, WizardPageChangedEventArgs e);

    public class WizardCommandButtonClickEventArgs : EventArgs
    {
        public WizardCommandButtonClickEventArgs(BaseWizardPage page) { Page = page; }
        public BaseWizardPage Page { get; private set; }
        public bool Handled { get; set; }
    }
    public delegate void WizardCommandButtonClickEventHandler(object sender, WizardCommandButtonClickEventArgs e);

    /// <summary>A command button's caption, as the handlers of CustomizeCommandButtons see it.</summary>
    public class WizardButton
    {
        public string Text { get; set; }
    }

    public class CustomizeCommandButtonsEventArgs : EventArgs
    {
        public CustomizeCommandButtonsEventArgs(BaseWizardPage page) { Page = page; }
        public BaseWizardPage Page { get; private set; }
        public WizardButton NextButton { get; } = new WizardButton { Text = "Next >" };
        public WizardButton FinishButton { get; } = new WizardButton { Text = "Finish" };
        public WizardButton PrevButton { get; } = new WizardButton { Text = "< Back" };
        public WizardButton CancelButton { get; } = new WizardButton { Text = "Cancel" };
    }
    public delegate void WizardCustomizeCommandButtonsEventHandler(object sender, CustomizeCommandButtonsEventArgs e);

    /// <summary>Steps through its visible pages: Next and Back ask SelectedPageChanging first; on the last page Next is Finish.</summary>
    public class WizardControl : Panel, ISupportInitialize
    {
        readonly Label header = new Label { Dock = DockStyle.Top, Height = 56, Padding = new Padding(8) };
        readonly Label proceed = new Label { AutoSize = true, Dock = DockStyle.Left, Padding = new Padding(8) };
        /// <summary>
        /// Only the Back, Next/Finish and Cancel buttons are made in this stub, while the
        /// XtraWizard control also offers a Help button.
        /// </summary>
        readonly Button back = new Button { Text = "< Back" }, next = new Button { Text = "Next >" }, cancel = new Button { Text = "Cancel" };
        readonly FlowLayoutPanel footer = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
        BaseWizardPage selectedPage;
        bool updating;

        public WizardControl()
        {
            Dock = DockStyle.Fill;
            Pages = new WizardPageCollection(this);
            footer.Controls.AddRange(new Control[] { cancel, next, back, proceed });
            Controls.Add(header);
            Controls.Add(footer);
            back.Click += (o, a) => Step(Direction.Backward);
            next.Click += (o, a) => OnNextClick();
            cancel.Click += (o, a) => OnCancelClick();
        }

        public WizardPageCollection Pages { get; private set; }
        public event WizardCustomizeCommandButtonsEventHandler CustomizeCommandButtons;
        public event WizardPageChangingEventHandler SelectedPageChanging;
        public event WizardPageChangedEventHandler SelectedPageChanged;
        public event WizardCommandButtonClickEventHandler NextClick;
        public event WizardCommandButtonClickEventHandler PrevClick;
        public event CancelEventHandler FinishClick;
        public event CancelEventHandler CancelClick;

        public BaseWizardPage SelectedPage
        {
            get { return selectedPage; }
            set
            {
                if (value == selectedPage) return;
                BaseWizardPage prev = selectedPage;
                Direction direction = prev != null && Pages.IndexOf(value) < Pages.IndexOf(prev) ? Direction.Backward : Direction.Forward;
                WizardPageChangingEventArgs changing = new WizardPageChangingEventArgs(prev, value, direction);
                if (SelectedPageChanging != null) SelectedPageChanging(this, changing);
                // A handler that cancels may have chosen another page itself.
                if (changing.Cancel || selectedPage != prev) return;
                selectedPage = changing.Page;
                foreach (BaseWizardPage page in Pages) page.Show(page == selectedPage);
                UpdateButtons();
                if (SelectedPageChanged != null) SelectedPageChanged(this, new WizardPageChangedEventArgs(prev, selectedPage, direction));
            }
        }

        internal void PageAdded(BaseWizardPage page)
        {
            if (!Controls.Contains(page)) Controls.Add(page);
            page.Show(false);
            if (selectedPage == null) { selectedPage = page; page.Show(true); }
            UpdateButtons();
        }

        BaseWizardPage Neighbour(Direction direction)
        {
            int index = Pages.IndexOf(selectedPage);
            IEnumerable<BaseWizardPage> pages = direction == Direction.Forward ? Pages.Skip(index + 1) : Pages.Take(index).Reverse();
            return pages.FirstOrDefault(p => p.Visible);
        }

        bool IsLastPage { get { return selectedPage is CompletionWizardPage || Neighbour(Direction.Forward) == null; } }

        void Step(Direction direction)
        {
            WizardCommandButtonClickEventArgs args = new WizardCommandButtonClickEventArgs(selectedPage);
            if (direction == Direction.Backward && PrevClick != null) PrevClick(this, args);
            if (direction == Direction.Forward && NextClick != null) NextClick(this, args);
            BaseWizardPage page = Neighbour(direction);
            if (!args.Handled && page != null) SelectedPage = page;
        }

        /// <summary>Next, or Finish on the last page.</summary>
        public void OnNextClick()
        {
            if (!IsLastPage) { Step(Direction.Forward); return; }
            CancelEventArgs args = new CancelEventArgs();
            if (FinishClick != null) FinishClick(this, args);
            if (!args.Cancel && FindForm() != null) { FindForm().DialogResult = DialogResult.OK; FindForm().Close(); }
        }

        public void OnCancelClick()
        {
            CancelEventArgs args = new CancelEventArgs();
            if (CancelClick != null) CancelClick(this, args);
            if (!args.Cancel && FindForm() != null) { FindForm().DialogResult = DialogResult.Cancel; FindForm().Close(); }
        }

        internal void UpdateButtons()
        {
            BaseWizardPage page = selectedPage;
            if (page == null || updating) return;
            updating = true;
            WelcomeWizardPage welcome = page as WelcomeWizardPage;
            CompletionWizardPage completion = page as CompletionWizardPage;
            string description = welcome != null ? welcome.IntroductionText : page.DescriptionText;
            header.Text = page.Text + Environment.NewLine + description;
            proceed.Text = welcome != null ? welcome.ProceedText : completion != null ? completion.ProceedText : null;
            CustomizeCommandButtonsEventArgs args = new CustomizeCommandButtonsEventArgs(page);
            if (CustomizeCommandButtons != null) CustomizeCommandButtons(this, args);
            back.Text = args.PrevButton.Text;
            next.Text = IsLastPage ? args.FinishButton.Text : args.NextButton.Text;
            cancel.Text = args.CancelButton.Text;
            back.Enabled = page.AllowBack && Neighbour(Direction.Backward) != null;
            next.Enabled = page.AllowNext;
            cancel.Enabled = page.AllowCancel;
            updating = false;
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            Rectangle area = DisplayRectangle;
            foreach (BaseWizardPage page in Pages)
                page.Bounds = new Rectangle(area.Left, header.Bottom, area.Width, footer.Top - header.Bottom);
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
