/*
 * Pairs a text box with delegates that remap or remove a shortcut in a library of T items. When a
 * delegate is not supplied, a default that does nothing and returns false is used instead. Callers
 * can therefore invoke RemapDelegate and RemoveDelegate without checking for null.
 */
using Elegant.Ui;
using Ralvidor.CommonData;

namespace Ralvidor.EEG9
{
    internal sealed class TextBoxShortcutWrapper<T> where T : LibraryItem, new()
    {
        static bool Remap(ShortCutStruct old, ShortCutStruct @new, LibraryInterface<T> lib)
        {
            return false;
	    }

	    static bool Remove(ShortCutStruct toRemove, LibraryInterface<T> lib)
	    {
	        return false;
	    }

        public TextBox TextBox { get; private set; }

        public ShortсutRemapDelegate<T> RemapDelegate { get; private set; }

        public ShortCutRemoveDelegate<T> RemoveDelegate { get; private set; }

        public TextBoxShortcutWrapper(TextBox textBox, ShortсutRemapDelegate<T> remapDel = null, ShortCutRemoveDelegate<T> removeDel = null)
        {
            RemapDelegate = remapDel ?? Remap;
            RemoveDelegate = removeDel ?? Remove;
            TextBox = textBox;
        }
    }
}
