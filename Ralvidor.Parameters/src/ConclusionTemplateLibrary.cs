/*
 * Keeps the library of conclusion templates: it turns .tpl files found in the library folder into
 * ConclusionTemplate objects, builds the service templates by ID, and creates simple templates
 * backed by a new RTF file. PreRescan drives the conversion. It calls ConvertTPL for each file,
 * and ConvertTPL splits each line into words with GetNextWord. Each converted template is added to
 * the library and its source file is deleted, and the list is synced once at the end.
 * GenerateSimpleConclusionTemplate relies on GenerateDefaultRtfFile, which reports failure as an
 * empty name, and turns that into an exception.
 */
using Ralvidor.CommonData;
using Ralvidor.CommonData.RtfExport;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Ralvidor.Parameters
{
    /// <summary>
    /// Библиотека шаблонов заключений.
    /// </summary>
    public class ConclusionTemplateLibrary : LibraryBase<ConclusionTemplate>
    {
        #region Константы
        /// <summary>
        /// Идентификатор сервисного шаблона Sample.
        /// </summary>
        public const string SampleTemplate = "sample";
        /// <summary>
        /// Идентификатор сервисного шаблона автоматического создания заключения.
        /// </summary>
        public const string AutoDescription = "auto_description";
        /// <summary>
        /// Идентификатор сервисного шаблона Simple 1.
        /// </summary>
        public const string SimpleTemplate1ID = "simple1";
        /// <summary>
        /// Идентификатор сервисного шаблона Simple 2.
        /// </summary>
        public const string SimpleTemplate2ID = "simple2";
        #endregion
        #region Атрибуты и свойства
        /// <summary>
        /// Число шаблонов описания простого (отдельные описания для каждой эпохи/окна).
        /// </summary>
        public int SimpleTemplatesCount;
        /// <summary>
        /// Число шаблонов описания составного (одно описание для всей записи).
        /// </summary>
        public int CompositionTemplatesCount;
        #endregion

        #region Конструктор
        /// <summary>
        /// Sets this library's base settings: item format version, fallback thumbnail name and the
        /// command ID used for conclusions.
        /// </summary>
        public ConclusionTemplateLibrary()
        {
            Version = 100;
            DefaultThumbnailName = "concl_00";
            CommandID = LibraryCommandID.Conclusions;
        }
        #endregion

        #region Приватные методы
        /// <summary>
        /// Попытка получить следующее слово из указанной строки.
        /// </summary>
        private string GetNextWord(string Str, ref int Index, bool ToEndOfLine = false)
        {
            // Скип пробелов.
            while (true)
            {
                // Reaching the end while skipping spaces returns an empty string, which ConvertTPL
                // takes as the end of the line.
                if (Index >= Str.Length) return "";

                // Only the space character separates words; a tab becomes part of a word.
                if (Str[Index] != ' ') break;

                ++Index;
            }

            // Собственно слово.
            string _str = "";

            // Если слово и есть вся строка.
            if (ToEndOfLine) _str = Str.Substring(Index);
            else
            {   // Если на слове есть кавычки, то пробелы уже не разделители.
                // Quote characters toggle the mode and are kept in the word, so a space inside
                // quotes does not end it, and an unclosed quote runs to the end of the line.
                // Example: for '#s "a b" x' starting at 0, the first call returns #s and stops at
                // index 2; the next skips to 3, returns "a b" with its quotes and stops at index
                // 8.
                bool _quotesMode = false;
                while (true)
                {
                    if ((Index >= Str.Length) || ((!_quotesMode) && (Str[Index] == ' '))) break;

                    if (Str[Index] == '"') _quotesMode = !_quotesMode;

                    _str += Str[Index];
                    ++Index;
                }
            }

            // In ToEndOfLine mode the rest of the line from the first non-space is returned and
            // Index is not moved.
            return _str;
        }
        /// <summary>
        /// Конвертация TPL файла в формат новых заключений.
        /// </summary>
        private void ConvertTPL(string TPLFileName, ref ConclusionTemplate template)
        {
            // The file is read with this fixed code page, and the reader is told not to detect a
            // byte order mark, so the encoding is the same for every file.
            int _codepage = 1251;

            // The caller sees null until the reader opens; if opening throws, the exception leaves
            // the method and template stays null.
            template = null;

            using (var _reader = new System.IO.StreamReader(TPLFileName, Encoding.GetEncoding(_codepage), false, 512))
            {
                template = new ConclusionTemplate();

                // Numbers the generated entry labels from 1 with three digits, Label001, Label002
                // and so on, one for each #c or #C.
                int _labelIndex = 1;

                // _entry is the entry being filled. _prevEntry is the last entry not marked with K
                // that may still need a jump past the K entries after it.
                ConclusionTemplateEntry _entry = null, _prevEntry = null;

                // True after a #cK or #CK, meaning the next unmarked #c or #C entry must receive
                // the jump from _prevEntry.
                bool _autopunctLinkage = false;

                string _str;
                while ((_str = _reader.ReadLine()) != null)
                {
                    int _index = 0;
                    while (true)
                    {
                        string _word = GetNextWord(_str, ref _index);
                        // An empty word means the line has no more words.
                        if (string.IsNullOrEmpty(_word)) break;

                        // Words that do not start with # produce nothing; only operator words add
                        // to the template.
                        if (_word.StartsWith("#"))
                        {
                            OperatorCode _oc = OperatorCode.Undefined;
                            string _action = "";

                            #region Оператор режима
                            // Matching is by case-sensitive prefix, so #c and #C give different
                            // codes and a longer word such as #cK also matches. A word starting
                            // with # but none of these prefixes stays Undefined and is skipped.
                            if (_word.StartsWith("#c")) _oc = OperatorCode.TextCmd;
                            if (_word.StartsWith("#C")) _oc = OperatorCode.TextMultiCmd;
                            if (_word.StartsWith("#s")) _oc = OperatorCode.TextPrompt;
                            if (_word.StartsWith("#S")) _oc = OperatorCode.TextMultiPrompt;
                            if ((_word.StartsWith("#o")) || (_word.StartsWith("#O")))
                                _oc = OperatorCode.ActionOptionalBranch;
                            #endregion

                            if (_oc != OperatorCode.Undefined)
                            {
                                // The action is the rest of the line after the operator word, with
                                // its quotes and spaces.
                                _action = GetNextWord(_str, ref _index, true);

                                #region Метки для переходов
                                if ((_oc == OperatorCode.TextCmd) || (_oc == OperatorCode.TextMultiCmd))
                                {
                                    // A new #c or #C closes the current entry, which is added to
                                    // the template only now, once all its operators are collected.
                                    if (_entry != null) template.Entries.Add(_entry); // Если метка за метку, то первая НЕ на прыжок.

                                    string _label = "Label" + (_labelIndex++).ToString("D3");
                                    _entry = new ConclusionTemplateEntry(_label);

                                    // Autopunctuation enabled - запоминание и связывание.
                                    bool _rememberPrev = false;
                                    // Only a word of exactly three characters ending in K, that is
                                    // #cK or #CK, marks an entry to be jumped over.
                                    if ((_word.Length == 3) && (_word[2] == 'K')) _rememberPrev = true;
                                    // Example: #c (Label001), #cK (Label002), #c (Label003).
                                    // Label001 becomes _prevEntry. Label002 turns the linkage on
                                    // but leaves _prevEntry as it is. At Label003, Label001 gets
                                    // an unconditional branch to Label003, skipping Label002, and
                                    // Label003 becomes the new _prevEntry. Several K entries in a
                                    // row keep the linkage on and are all skipped.
                                    if ((_autopunctLinkage) && (!_rememberPrev) && (_prevEntry != null))
                                    {
                                        var _jmp = new ConclusionTemplateOperator(OperatorCode.ActionBranch);
                                        _jmp.ActionOperator = new ConclusionTemplateOperator(OperatorCode.ActionToLabel, _label);
                                        _prevEntry.Operators.Add(_jmp);
                                        _prevEntry = null;
                                    }
                                    if (!_rememberPrev) _prevEntry = _entry;
                                    _autopunctLinkage = _rememberPrev;
                                }
                                #endregion

                                // The #c or #C operator itself becomes the first operator of the
                                // new entry; later #s, #S and #o words add to it.
                                var _operator = new ConclusionTemplateOperator(_oc, _action);
                                // An #s, #S or #o before the first #c or #C leaves _entry null
                                // here, and the operator is skipped.
                                if (_entry != null) _entry.Operators.Add(_operator);
                            }
                        }
                    }
                }

                // No later #c adds the last entry, so it is added after the loop.
                if (_entry != null)
                {
                    template.Entries.Add(_entry);

                    // If the file ends with K entries, the waiting entry jumps to the template's
                    // end label instead. If the last entry is itself the waiting one, no jump is
                    // added. Example: #c then #cK gives Label001 a branch to ENDLabel.
                    if ((_prevEntry != null) && (_prevEntry != _entry))
                    {
                        var _jmp = new ConclusionTemplateOperator(OperatorCode.ActionBranch);
                        _jmp.ActionOperator = new ConclusionTemplateOperator(OperatorCode.ActionToLabel, ConclusionTemplate.ENDLabel);
                        _prevEntry.Operators.Add(_jmp);
                    }
                }
            }
        }
        #endregion
        #region Виртуальные методы
        /// <summary>
        /// Предварительная процедура ре-сканирования.
        /// </summary>
        public override void PreRescan()
        {
            // Only files at the top level of the library folder are examined, not subfolders.
            var _files = Directory.GetFiles(BaseLibraryPath);

            bool _convCompleted = false;

            if (_files.Length > 0)
            {
                foreach (string _file in _files)
                {
                    // The extension check is case-sensitive, so only files ending in lower-case
                    // .tpl are converted.
                    if (Path.GetExtension(_file) != ".tpl") continue;

                    ConclusionTemplate _template = null;

                    ConvertTPL(_file, ref _template);
                    if (_template != null)
                    {
                        _template.Parameters.Name = Path.GetFileNameWithoutExtension(_file);
                        _template.Parameters.Status = LibraryItemStatus.OrderService;
                        Add(_template);
                        // The .tpl file is deleted once its template has been added, so later
                        // rescans do not convert it again.
                        if (File.Exists(_file)) File.Delete(_file);

                        // Sync runs once after the loop, and only when at least one file was
                        // converted.
                        _convCompleted = true;
                    }
                }
            }

            // Обновление списка.
            if (_convCompleted) Sync(false, false);
        }
        public override bool Remove(ConclusionTemplate item) { return base.Remove(item); }
        /// <summary>
        /// Создание сервисного элемента заданного типа.
        /// </summary>
        public override ConclusionTemplate GenerateServiceItem(string ServiceID)
        {
            // An empty ID selects the Sample template. Any other unknown ID returns a new template
            // with only its default settings.
            if (ServiceID == "") ServiceID = SampleTemplate;

            var _temp = new ConclusionTemplate();
            ConclusionTemplateEntry _entry = null;
            ConclusionTemplateOperator _operator = null;

            switch (ServiceID)
            {
                // Sample is a composition template of five entries, Label01 to Label05. Their
                // labels have two digits, unlike the three-digit labels ConvertTPL makes. Each
                // entry has the same four text operators and four options.
                case SampleTemplate:
                    _temp.Parameters.Name = "Sample";
                    _temp.Parameters.Thumbnail = null;
                    _temp.TemplateType = ConclusionTemplateType.Composition;

                    // Чтобы был пример поинтересней
                    for (int i = 0; i < 5; i++)
                    {
                        var _label = (i + 1).ToString("D2");

                        _entry = new ConclusionTemplateEntry("Label" + _label);
                        _entry.AutoPunctEnabled = true;
                        _entry.MultiEnabled = true;
                        _entry.Operators = new List<ConclusionTemplateOperator>();

                        _operator = new ConclusionTemplateOperator(OperatorCode.TextCmd, "CAPTION CAPTION CAPTION");
                        _entry.Operators.Add(_operator);

                        _operator = new ConclusionTemplateOperator(OperatorCode.TextPrompt, "* comment comment comment comment comment comment");
                        _entry.Operators.Add(_operator);

                        _operator = new ConclusionTemplateOperator(OperatorCode.TextMultiCmd, "HEADER|heeeeadeeer");
                        _entry.Operators.Add(_operator);

                        _operator = new ConclusionTemplateOperator(OperatorCode.TextMultiPrompt, "FOOTER|foooooterrr");
                        _entry.Operators.Add(_operator);

                        _operator = new ConclusionTemplateOperator(OperatorCode.ActionOptionalBranch, "OPTION-" + _label + "-1|один");
                        _entry.Operators.Add(_operator);

                        _operator = new ConclusionTemplateOperator(OperatorCode.ActionOptionalBranch, "OPTION-" + _label + "-2|два");
                        // The second option of every entry jumps back to Label01, and the last
                        // option, with nothing after the bar, jumps to the end label.
                        _operator.ActionOperator = new ConclusionTemplateOperator(OperatorCode.ActionToLabel, "Label01");
                        _entry.Operators.Add(_operator);

                        _operator = new ConclusionTemplateOperator(OperatorCode.ActionOptionalBranch, "OPTION-" + _label + "-3|три");
                        _entry.Operators.Add(_operator);

                        _operator = new ConclusionTemplateOperator(OperatorCode.ActionOptionalBranch, "в конец|");
                        _operator.ActionOperator = new ConclusionTemplateOperator(OperatorCode.ActionToLabel, ConclusionTemplate.ENDLabel);
                        _entry.Operators.Add(_operator);

                        // Only the third entry, Label03, ends with an unconditional branch to the
                        // end label.
                        if (i == 2)
                        {
                            _operator = new ConclusionTemplateOperator(OperatorCode.ActionBranch);
                            _operator.ActionOperator = new ConclusionTemplateOperator(OperatorCode.ActionToLabel, ConclusionTemplate.ENDLabel);
                            _entry.Operators.Add(_operator);
                        }

                        _temp.Entries.Add(_entry);
                    }

                    break;
                case SimpleTemplate1ID:
                    _temp.Parameters.Name = "Simple1";
                    _temp.Parameters.Thumbnail = null;
                    _temp.TemplateType = ConclusionTemplateType.Simple;
                    break;
                case SimpleTemplate2ID:
                    _temp.Parameters.Name = "Simple2";
                    _temp.Parameters.Thumbnail = null;
                    _temp.TemplateType = ConclusionTemplateType.Simple;
                    // Simple2 differs from Simple1 only in carrying the AutoDescription service
                    // ID.
                    _temp.Parameters.ServiceID = AutoDescription;
                    break;
            }

            return _temp;
        }
        #endregion

        /// <summary>
        /// Генерация простого заключения.
        /// </summary>
        public ConclusionTemplate GenerateSimpleConclusionTemplate()
        {
            // Генерация файла rtf
            string _filename = GenerateDefaultRtfFile(BaseLibraryPath);

            // GenerateDefaultRtfFile reports any failure as an empty name, which becomes an
            // exception here. A returned template therefore always names a file the helper
            // finished writing without error.
            if (string.IsNullOrEmpty(_filename)) throw new ArgumentException("Conclusion template file name is null or empty!");

            // Генерация шаблона
            var _template = new ConclusionTemplate() { TemplateType = ConclusionTemplateType.Simple };
            // The single entry stores only the file name, without its folder.
            var _conclusion = new ConclusionTemplateEntry() { FileName = System.IO.Path.GetFileName(_filename) };
            _template.Entries.Add(_conclusion);

            return _template;
        }

        /// <summary>
        /// Создание файла rtf с настройками по умолчанию.
        /// </summary>
        private string GenerateDefaultRtfFile(string FilePath, string FileName = "")
        {
            string _filename = string.Empty;
            try
            {
                // Without a FileName, a temporary .rtf name is made in FilePath; the only caller
                // here passes no name.
                if (string.IsNullOrEmpty(FileName))
                {
                    _filename = CommonProc.GenerateTemporaryFileName(FilePath, ".rtf", false);
                }
                else
                {
                    _filename = System.IO.Path.Combine(FilePath, FileName);
                }

                // Создание файла rtf в кодировке по умолчанию.
                var _rtf = new RTFFile(true);
                
                // The file is opened with the ANSI code page of the current culture, so its
                // encoding depends on the system locale.
                _rtf.Open(_filename, CultureInfo.CurrentCulture.TextInfo.ANSICodePage);
                
                _rtf.WriteStandardHeaders();
                
                _rtf.Close();
            }
            catch 
            {
                // Any exception from naming, opening or writing is caught, and the caller sees an
                // empty string.
                _filename = string.Empty;
            }

            return _filename;
        }
    }
}
