namespace TaldaNor.Configuration {
    public enum WriterApplication {
        Word,
        KWPS
    }

    public enum SpreadsheetApplication {
        Excel,
        KET
    }
}
