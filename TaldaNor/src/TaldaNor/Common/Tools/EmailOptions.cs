namespace TaldaNor.Common.Tools {
    public class EmailOptions {
        public string RecipientAddress { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }
}
