namespace Ralvidor.EEG9
{
    /// <summary>
    /// The kind of a grid editor's column. It fills the low 16 bits; GridEditor puts the column's
    /// index in the high 16 bits.
    /// </summary>
    public enum GridEditorColumnType
    {
        None = 0,
        Amp,
        AreaName,
        BridgeFlags,
        ChannelID,
        Check,
        Color1,
        Color2,
        ColumnNone,
        Comment,
        DispValGain,
        DispVslGain,
        Duration,
        ElementColorInt,
        FlashMode,
        FlashPattern,
        FlashPower,
        Frequency,
        GlyphColor,
        GlyphLetter,
        GroundSrcAverage,
        GroundSrcRef,
        GroundSrcResultant,
        Group,
        GroupID,
        High,
        HighHz,
        Hint,
        ID,
        IDHex,
        IsFormulaColor,
        ItemName,
        Letter,
        LineColor,
        Low,
        LowHz,
        MaxLevel,
        MinLevel,
        FileName,
        NumberInGroup,
        NumberInLine,
        Path,
        Phi,
        PhysicalInputUID,
        PolyToEEG,
        Preview,
        PrimaryShape,
        PrimaryUIDName,
        PrimaryUIDText,
        Ramp,
        RangeFrom,
        RangeTo,
        Ref1,
        Ref2,
        RefMode,
        Referent,
        RepIt,
        RowState,
        SecondaryShape,
        ColumnSecondaryUID,
        SecondaryUIDText,
        Selected,
        Selection,
        Sign,
        StimMode,
        StimPattern,
        StimPower,
        Theta,
        TopoArea,
        TopoCenter,
        TopoSide,
        Total,
        Unknown,
        Using,
        ValuePack,
        Values,
        Weight,
        Wide,
        X1,
        X2,
        Y1,
        Y2,
        // The threshold grid's line width (its rows' LineWidenessFactor, its widths' list linked as
        // LineWideness and Ramp by the spectrum and correlation pages): one kind, whose name code
        // (LINEW) the grid reads back. It and the aliases added with it (the formula grid's role,
        // the pair grid's electrodes) stand where Mono's search of the values keeps each name's print.
        LineWidness = Ramp,
        // The value table's names of its columns: the check, the lead's name, its values.
        ColUsing = Using,
        ColName = Name,
        ColValue = ValuePack,
        // The formula grid's role (its items' Role, the column AddColumn makes for IsFormulaColor):
        // one kind, whose name code (FROLE) the grid reads back.
        FormulaItemRole = IsFormulaColor,
        // The kinds of the grids that share a column kind (its name code): the
        // check of the lead, electrode and other grids (Enabled, whose click toggles it), the
        // electrodes of a lead (the primary and secondary UID's names) and its group.
        Enabled = Using,
        UsedIn = Using,
        Active = PrimaryUIDName,
        ColumnPrimaryUID = PrimaryUIDName,
        Passive = SecondaryUIDName,
        SecondaryUIDName = ColumnSecondaryUID,
        Groups = Group,
        GroupColor = Group,
        // The colour of a grid's row (the band, element, lead, threshold and formula grids' colour
        // column): one kind, whose name code (COLR1) the grid reads back.
        ElementColor = Color1,
        ElementsColor = Color1,
        Color = Color1,
        // The pair grid's electrodes, first and second: the UID grids' primary and secondary names.
        SrcUid = PrimaryUIDName,
        DstUid = SecondaryUIDName,
        // The formula grid's band edges (its items' RangeFrom and RangeTo): the range kinds, whose
        // name codes (RNGFR, RNGTO) the grid reads back.
        Left = RangeFrom,
        Right = RangeTo,
        // The threshold grid's line width (LineWidness above).
        LineWideness = Ramp,
        // The name kind (NAME_), the playlist grid's file names (its items' Name) too; Name and
        // SecondaryUIDName stand where Mono prints them, as CheckResetSort reads the sorted property.
        Name = FileName,
        // The formula grid's role (FormulaItemRole above).
        Role = IsFormulaColor,
    }
}
