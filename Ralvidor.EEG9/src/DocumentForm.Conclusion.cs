using System.ComponentModel;

using Ralvidor.CommandManagement;
using Ralvidor.CommonData;
using Ralvidor.CommonData.GallerySupport;
using Ralvidor.Parameters;

namespace Ralvidor.EEG9
{
	/// <summary>
	/// The ribbon's conclusion group: the library's conclusion templates (the one chosen is the
	/// active template, as its shortcut makes it), the active template's writer, and the conclusion
	/// document the web workstation keeps, shown or finished as a PDF through its manager.
	/// </summary>
	internal partial class DocumentForm
	{
		public BindingList<GalleryValue<ConclusionTemplate>> ConclusionTemplateGallerySource { get; } = new BindingList<GalleryValue<ConclusionTemplate>>();

		private void CreateConclusionGroups()
		{
			Register("CONCL_SHOW", delegate { ExternalAppManager.Execute(ExternalAppManagerCommand.Open_Conclusion); }, ConclusionDocumentKept);
			Register("CONCL_PDF", delegate { ExternalAppManager.Execute(ExternalAppManagerCommand.Finalize_Conclusion); }, ConclusionDocumentKept);
			AddPage(Strings.Ribbon_TabPageMain_Text, null, Strings.Ribbon_dropDownConclusion_Text,
				new string[] { "CONC_TPL", Strings.Ribbon_dropDownConclusionTemplate_Text, "CONCL_SHOW", Strings.Ribbon_buttonShowConclusion_Text, "CONCL_PDF", Strings.Ribbon_buttonConvertToPdf_Text });
			AddGallery("GALLERY_CONCL_TPL", Strings.Ribbon_DropDownConclusionTemplates_Tip, ConclusionTemplateGallerySource, SelectConclusionTemplate,
				() => Program.ConclusionTemplateList.ActiveItem as ConclusionTemplate, () => DocumentFile != null);

			DocumentOpened += delegate
			{
				ConclusionTemplateGallerySource.Populate(() =>
				{
					foreach (ConclusionTemplate template in Program.ConclusionTemplateList)
						ConclusionTemplateGallerySource.Add(new GalleryValue<ConclusionTemplate>(template, template.Parameters.Name));
				});
				UpdateCommands();
			};
		}

		/// <summary>The conclusion document is the web workstation's: its manager opens and finishes it.</summary>
		private void ConclusionDocumentKept(Command cmd)
		{
			cmd.Enabled = (DocumentFile != null) && (ExternalAppManager is WebEEGManager);
		}
	}
}
