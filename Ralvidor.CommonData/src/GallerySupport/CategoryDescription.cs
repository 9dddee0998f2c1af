namespace Ralvidor.CommonData.GallerySupport
{
    /// <summary>
    /// A gallery category to fill: its name (the items' Category), the caption shown, and whether it
    /// can be collapsed and starts expanded.
    /// </summary>
    public class CategoryDescription
    {
        public string Name { get; set; }

        public string Caption { get; set; }

        public bool Expandable { get; set; }

        public bool Expanded { get; set; } = true;

        public CategoryDescription()
        {
        }

        public CategoryDescription(string Name, string Caption, bool Expandable, bool Expanded)
        {
            this.Name = Name;
            this.Caption = Caption;
            this.Expandable = Expandable;
            this.Expanded = Expanded;
        }
    }
}
