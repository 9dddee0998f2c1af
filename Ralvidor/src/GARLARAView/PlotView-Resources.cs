/*
 * Builds the renderer's graphic resources for the plot view: stock resources, one sprite per
 * depository occurrence, and the watermark bitmap. CreateStockGraphicResources clears the
 * renderer's font and service resources and creates the stock set: a reserved watermark slot, one
 * text bitmap per sleep stage, the expand and collapse switcher icons, and three stamp fonts. It
 * records the slot indices on the renderer and on each sleep stage entry. AssembleSprites discards
 * the existing sprites, redraws the watermark into the reserved slot, and adds and colours one
 * sprite per occurrence through AddSpriteObject before sorting them. GetSprite and GetMarkers find
 * existing sprites through their occurrence link.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Text;
using System.Windows.Forms;
using Ralvidor.Essentials;
using Ralvidor.Render;
using Ralvidor.Parameters;
using Ralvidor.CommonData;
using Ralvidor.ObsaNor;
using Ralvidor.ObsaNor.Depository;
using DataPlotElement = Ralvidor.Parameters.DataPlotElementType;
using ExaminationMode = Ralvidor.ObsaNor.SessionExaminationMode;

namespace Ralvidor.GARLARAView
{
    partial class PlotView
    {
        /// <summary>
        /// Rebuilds the stock set from scratch on every call, so any index taken from an earlier
        /// call is stale afterwards.
        /// </summary>
        internal void CreateStockGraphicResources()
        {
            // With no bound session nothing is destroyed or reset, and the earlier resources and
            // indices stay as they were.
            if (BoundSession == null)
            {
                return;
            }
            Renderer.DestroyFontGraphicResources();
            Renderer.DestroyServiceGraphicResources();
            // The three service indices are set to -1 and the user object start to 0 right after
            // the destroy calls, so no index from the destroyed set survives the rebuild.
            Renderer.WaterMarkGraphicResourceIndex = -1;
            Renderer.ExpandGraphicResourceIndex = -1;
            Renderer.CollapseGraphicResourceIndex = -1;
            Renderer.FirstUserObjectIndex = 0;
            // Reserves the watermark slot with no bitmap; RebuidWatermarkSprite deploys or removes
            // its bitmap later.
            Renderer.WaterMarkGraphicResourceIndex = Renderer.AddGraphicResource(null, true);
            WaterMarkSpriteText = null;
            // Sleep stage bitmaps are made only in PSG exam mode and only when the session has a
            // sleep stage table.
            if (BoundSession.Parameters.ExamMode.IsPSG() && BoundSession.Parameters.SleepStages != null)
            {
                Bitmap bp = null;
                foreach (SleepStageEntry entry in (BoundSession.Parameters.SleepStages).Entries)
                {                    
                    string stageText = entry.IdentificationNameShort;
                    // GenericTypographic with FitBlackBox keeps the measured box tight around the
                    // glyphs, so the bitmap carries little padding.
                    StringFormat format = new StringFormat(StringFormat.GenericTypographic);
                    format.Alignment = StringAlignment.Near;
                    format.LineAlignment = StringAlignment.Near;
                    format.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.DisplayFormatControl;
                    // Only the font name comes from the style; the size is the fixed
                    // SleepStageSpriteBaseFontSize and the style is always bold.
                    using (Font stageFont = new Font(PlotPar.Style.GetElementFont(DataPlotElementFontType.SleepStage).Name, SleepStageSpriteBaseFontSize, FontStyle.Bold))
                    {
                        using (Graphics g = CreateGraphics())
                        {
                            // Measures against a layout width of 64, so longer stage texts wrap,
                            // and converts the size to whole pixels through CommonProc.FloorDown
                            // for the bitmap.
                            SizeF size = g.MeasureString(stageText, stageFont, 64, format);
                            bp = new Bitmap(CommonProc.FloorDown(size.Width), CommonProc.FloorDown(size.Height));
                        }
                        using (Graphics g = Graphics.FromImage(bp))
                        {
                            // By default the stage colour is drawn at alpha 128 of 255 with
                            // anti-aliasing; on the GDI and GDI+ platforms it is drawn fully
                            // opaque with single-bit rendering instead.
                            Color penColor = Color.FromArgb(128, entry.Color.ToColor());                            
                            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                            if (Renderer.PlatformType == RendererType.GDI || Renderer.PlatformType == RendererType.GDIPlus)
                            {
                                penColor = entry.Color.ToColor();
                                g.TextRenderingHint = TextRenderingHint.SingleBitPerPixel;
                            }
                            // Clears to transparent so only the glyphs are coloured when the
                            // resource is flagged transparent below.
                            g.Clear(Color.Transparent);
                            using (SolidBrush b = new SolidBrush(penColor))
                            {
                                g.DrawString(stageText, stageFont, b, 0, 0, format);
                            }
                        }
                        int gr = Renderer.AddGraphicResource(bp, true);
                        format.Dispose();
                        bp.Dispose();
                        bp = null;

                        // The returned service index is stored on the entry, which is how a stage
                        // is tied to its bitmap.
                        entry.SpriteIndex = gr;
                        Renderer.GetServiceGraphicResource(gr).Transparent = true;                   
                    }
                }
                if (bp != null)
                {
                    bp.Dispose();
                    bp = null;
                }
            }
	        // The switcher size starts at 16 and is scaled when ScaleFactor is not 1; a factor of
	        // 1.5 asks CommonProc.CeilUp for 1.5 × 16 = 24.
	        SwitcherSize = 16;
            if (Renderer.ScaleFactor != 1)
            {
                SwitcherSize = CommonProc.CeilUp(Renderer.ScaleFactor * SwitcherSize);
            }

            // The expand and collapse icons are drawn at the origin of SwitcherSize-square bitmaps
            // and registered as service resources whose indices are kept on the renderer.
            Bitmap bx = new Bitmap(SwitcherSize, SwitcherSize);
            using (Graphics gr = Graphics.FromImage(bx))
            {
                gr.DrawImage(Properties.Resources.LabelPlus_16, 0, 0);
                Renderer.ExpandGraphicResourceIndex = Renderer.AddGraphicResource(bx, true);
            }
            if (bx != null)
            {
                bx.Dispose();
                bx = null;
            }
            Bitmap by = new Bitmap(SwitcherSize, SwitcherSize);
            using (Graphics gr = Graphics.FromImage(by))
            {
                gr.DrawImage(Properties.Resources.LabelMinus_16, 0, 0);
                Renderer.CollapseGraphicResourceIndex = Renderer.AddGraphicResource(by, true);
            }
            if (by != null)
            {
                by.Dispose();
                by = null;
            }
            // Fonts are validated before any font description is read from the style.
            PlotPar.Style.ValidateFonts();
            // The stamp fonts are added in a fixed order: Term, then Annotation, then the sleep
            // stage font or its fallback.
            StampFontDescription sf = new StampFontDescription(PlotPar.Style.GetElementFont(DataPlotElementFontType.Term), Renderer.ScaleFactor);
            Renderer.AddFontGraphicResource(sf, true);
            StampFontDescription sf2 = new StampFontDescription(PlotPar.Style.GetElementFont(DataPlotElementFontType.Annotation), Renderer.ScaleFactor);
            // Accelerated renderers keep uint.MaxValue as the annotation text colour; the others
            // take the colour of style element 8, with opaque black 0xFF000000 replaced by
            // 0xFF000001.
            uint aarrggbb = uint.MaxValue;
            if (!Renderer.IsAccelerated())
            {
                aarrggbb = PlotPar.Style.Element[8].Col.ToUint();
                if (aarrggbb == 0xFF000000)
                {
                    aarrggbb = 0xFF000001;
                }
            }
            sf2.TextColor = (uint)Renderer.ValidateColor(aarrggbb).ToArgb();
            Renderer.AddFontGraphicResource(sf2, true);
            DataPlotElementFont df = null;
            // The sleep stage font is used only when the style has more than one element font;
            // otherwise a clone of the annotation font stands in, so the style's own annotation
            // font object is not shared.
            if (PlotPar.Style.Element_Font.Count > 1)
            {
                df = PlotPar.Style.GetElementFont(DataPlotElementFontType.SleepStage);
            }
            else
            {
                df = (PlotPar.Style.GetElementFont(DataPlotElementFontType.Annotation)).Clone() as DataPlotElementFont;
            }
            StampFontDescription sf3 = new StampFontDescription(df, Renderer.ScaleFactor);


            // The third font's colour is uint.MaxValue on accelerated renderers and the light grey
            // 0xFFAAAAAA otherwise, passed through ValidateColor like the annotation colour.
            aarrggbb = uint.MaxValue;
            if (!Renderer.IsAccelerated())
            {

                aarrggbb = 0xFFAAAAAA;
            }



            sf3.TextColor = (uint)Renderer.ValidateColor(aarrggbb).ToArgb();

            Renderer.AddFontGraphicResource(sf3, true);
        }
  
        /// <summary>
        /// Linear scan that returns the first sprite whose Occurrence_Link is the same reference as
        /// Occ; it returns null for a null occurrence, a null sprite list or no match.
        /// </summary>
        internal Sprite GetSprite(Occurrence Occ)
        {
            if (Occ == null)
                return null;
            if (Renderer.SpriteList != null)
            {
                foreach (Sprite spr in Renderer.SpriteList)
                {
                    if (spr.Occurrence_Link == Occ)
                    {
                        return spr;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Colours the occurrence at Index, sets its displayed title and links a new sprite to it;
        /// it returns null without adding a sprite when Index is not below the occurrence count or
        /// the occurrence is not a GraphicOccurrence.
        /// </summary>
        internal Sprite AddSpriteObject(int Index)
        {
            if (Index >= Compound.SessionLink.Depository.Occurrences.Count)
                return null;
            Occurrence occ = Compound.SessionLink.Depository.Occurrences[Index];
            // Writes the position back onto the occurrence, so its Index matches its place in the
            // depository list.
            occ.Index = Index;
            GraphicOccurrence ogr = occ as GraphicOccurrence;
            if (ogr == null)
            {
                return null;
            }
            GlobalOccurrenceType gt = ogr.GlobalType;
            // Sets colours from the plot style by occurrence type; any type not listed keeps the
            // colours it already has.
            switch (gt)
            {
                case GlobalOccurrenceType.Artifact:
                    ogr.TextColor = ogr.FrameColor = PlotPar.Style.Element[20].Col.ToUint();
                    break;

                case GlobalOccurrenceType.Term:
                    ogr.TextColor = ogr.FrameColor = PlotPar.Style.Element[19].Col.ToUint();
                    break;

                case GlobalOccurrenceType.Highlight:
                    ogr.BackColor = ogr.FrameColor = PlotPar.Style.Element[25].Col.ToUint();
                    break;
                case GlobalOccurrenceType.SleepStage:
                    ogr.TextColor = ogr.FrameColor = PlotPar.Style.Element[(int)DataPlotElement.SleepStageText].Col.ToUint();
                    break;
                case GlobalOccurrenceType.Spindle:
                    ogr.BackColor = PlotPar.Style.Element[(int)DataPlotElement.Spindle].Col.ToUint();
                    // The spindle frame is the spindle colour dissolved toward opaque black by 75,
                    // and its text is the baseline colour dissolved toward black by 40.
                    ogr.FrameColor = GraphicUtility.GetDissolveColor(ogr.BackColor, 0xFF000000, 75, false);
                    uint col = PlotPar.Style.Element[(int)DataPlotElement.Baseline].Col.ToUint();
                    ogr.TextColor = GraphicUtility.GetDissolveColor(col, 0xFF000000, 40, false);
                    break;


		        case GlobalOccurrenceType.Video:
			    // Video occurrences with Altitude 0 use the Video element colour; any other
			    // altitude uses the UserTruncEvent colour for text, frame and back.
			    if ( ogr.Altitude == 0 )
			    {
				    ogr.TextColor = ogr.FrameColor = ogr.BackColor = PlotPar.Style.Element[(int)DataPlotElement.Video].Col.ToUint();
			    }
			    else
			    {
				    ogr.TextColor = ogr.FrameColor = ogr.BackColor = PlotPar.Style.Element[(int)DataPlotElement.UserTruncEvent].Col.ToUint();
			    }
                break;

		        case GlobalOccurrenceType.Audio:
                    ogr.TextColor = ogr.FrameColor = ogr.BackColor = PlotPar.Style.Element[26].Col.ToUint();
                    break;

                case GlobalOccurrenceType.GraphicAnnotation:
                    ogr.TextColor = 0xFFBBBBBB;
                    // A colour value of 0 has zero alpha, so graphic annotations get a fixed grey
                    // text on a fully transparent frame and back.
                    ogr.FrameColor = ogr.BackColor = 0;
                    break;
            }        
            // Graphic annotation titles are built from hardware information, and only while that
            // occurrence type is visible; every other type takes its title from
            // UpdateDisplayedTitle(true, false).
            if (ogr.GlobalType == GlobalOccurrenceType.GraphicAnnotation)
            {
                if (Compound.SessionLink.Possibilities.IsOccurenceTypeVisible(ogr.GlobalType))
                {
                    StringBuilder sb = new StringBuilder();
                    string names = ogr.Name;
                    if (!string.IsNullOrEmpty(names))
                    {
                        // The name holds hardware IDs separated by '|'. Each ID found with a
                        // defined protocol class adds one "_    " line ended by '|'; IDs not
                        // found, or with an undefined class, are skipped. With two IDs "A|B" both
                        // found, the result is "_    #1: A SN:x|_    #2: B SN:y|"; the numbers
                        // follow positions in the split, so skipped IDs leave gaps.
                        string[] splitNames = names.Split(new char[] { '|' });
                        if (splitNames != null)
                        {
                            if (splitNames.Length > 0)
                            {
                                bool grouped = splitNames.Length > 1;
                                for (int i = 0; i < splitNames.Length; i++)
                                {
                                    HardwareInformation info = Compound.SessionLink.GetHardwareInfoByID(splitNames[i]);
                                    if (info != null)
                                    {
                                        if (info.ProtocolClass != ProtocolClassID.Undefined)
                                        {
                                            string text = "";
                                            if (string.IsNullOrEmpty(text))
                                            {
                                                // Percent signs in the trimmed hardware name are
                                                // replaced by '\0' characters.
                                                text = info.Name.Trim().Replace('%', '\0');//'%'==0 -- hack!
                                                string mask = null;
                                                if (TestModeEnabled)
                                                {
                                                    // Test mode adds the protocol class after the serial
                                                    // number.
                                                    mask = string.Format("{0} SN:{1} P:{2}", text, info.Resource_SerialNumber, info.ProtocolClass);
                                                }
                                                else
                                                {
                                                    mask = string.Format("{0} SN:{1}", text, info.Resource_SerialNumber);
                                                }

                                                if (grouped)
                                                {
                                                    sb.AppendFormat("_    #{0}: {1}|", i + 1, mask);
                                                }
                                                else
                                                {
                                                    sb.AppendFormat("_    {0}|", mask);
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                    string ct = sb.ToString();
                    // The title is replaced and Text set to "-" only when at least one hardware
                    // line was produced; otherwise the occurrence keeps its previous title and
                    // text.
                    if (!string.IsNullOrEmpty(ct))
                    {
                        ogr.UpdateDisplayedTitle(ct);
                        ogr.Text = "-";
                    }

                }
            }
            else
            {
                ogr.UpdateDisplayedTitle(true, false);
            }
            // A non-service resource with no bitmap is added, and the returned index is used
            // directly as the position of the new sprite in SpriteList.
            int spriteIndex = Renderer.AddGraphicResource(null, false);
            Sprite sprite = Renderer.SpriteList[spriteIndex];
            sprite.Occurrence_Link = ogr;
            return sprite;
        }

        /// <summary>
        /// Rebuilds every occurrence sprite; occurrences that are not graphic get no sprite, so the
        /// sprite count can be lower than the occurrence count.
        /// </summary>
        public void AssembleSprites()
        {
            Renderer.DestroySprites();
            // The watermark is redrawn between destroying the old sprites and adding the new ones.
            RebuidWatermarkSprite();           
            for (int i = 0; i < Compound.SessionLink.Depository.Occurrences.Count; i++)
            {
                AddSpriteObject(i);
            }
            // Sorting runs once, after all sprites have been added.
            Renderer.SortSprites();
        }

     
  

        /// <summary>
        /// Chooses the watermark text from the WaterMarkMode flags and draws it into the reserved
        /// watermark slot; with no text, or on the QT4 platform, any deployed bitmap there is
        /// removed instead.
        /// </summary>
        private void RebuidWatermarkSprite()
        {
            string watermarkFullText = null;            
                // The flags are checked in a fixed order and each later match overwrites the text:
                // Monitoring, then Simulation, then BandFilter, then CardRecordError. With
                // Monitoring and Simulation set while inputing, the text ends as Simulation.
                if ((Compound.SessionLink.Parameters.WaterMarkMode & WaterMarkDrawMode.Monitoring) > 0)
                {
                     
                    if (Compound.SessionLink.Parameters.Inputing)
                    {
                        watermarkFullText = CommonStrings.Monitoring;
                    }
                    // In an ambulant mode the Monitoring flag gives its text even when not
                    // inputing: AmbulantEmg shows the monitoring text and AmbulantRec the memory
                    // card text.
                    if(Compound.SessionLink.Parameters.ExamMode.IsAmbulant())
                    {
                        if ( Compound.SessionLink.Parameters.ExamMode == ExaminationMode.AmbulantEmg )
                        {
                            watermarkFullText = CommonStrings.Monitoring;
                        }
                        else if (Compound.SessionLink.Parameters.ExamMode == ExaminationMode.AmbulantRec)
                        {                            
                            watermarkFullText = CommonStrings.MemoryCardRecording;
                        }
                    }
                }
            
                if ((Compound.SessionLink.Parameters.WaterMarkMode & WaterMarkDrawMode.Simulation) > 0)
                {
                    if (Compound.SessionLink.Parameters.Inputing)
                    {                            
                            watermarkFullText = CommonStrings.Simulation;
                    }
                }
                if ((Compound.SessionLink.Parameters.WaterMarkMode & WaterMarkDrawMode.BandFilter) > 0)
                {                    
                    // The band filter text is used only when not inputing and only when a FIR
                    // specification exists.
                    if (!Compound.SessionLink.Parameters.Inputing)
                    {                    
                        if (Compound.SessionLink.Parameters.FirSpec != null)
                        {
                            watermarkFullText = Compound.SessionLink.Parameters.FirSpec.GetWaterMarkText();
                        }
		            }
                }
                if ((Compound.SessionLink.Parameters.WaterMarkMode & WaterMarkDrawMode.CardRecordError) > 0)
                {
                    if (Compound.SessionLink.Parameters.Inputing)
                    {
                         watermarkFullText = "_Record Error";
                    }
                }
            GraphicResource watermarkRes = Renderer.GetServiceGraphicResource(Renderer.WaterMarkGraphicResourceIndex);
            if (watermarkRes != null)
            {
                Color col = Renderer.ValidateColor(PlotPar.Style.Element[(int)DataPlotElement.GraphicsWatermark].Col.ToUint());
                // Uses the Term stamp font and the GraphicsWatermark style colour, passed through
                // ValidateColor.
                if (watermarkFullText != null && Renderer.PlatformType != RendererType.QT4)
                {
                    StampFontDescription sp = Renderer.Stamp[(int)DataPlotElementFontType.Term];
                    SizeF size = Renderer.GraphicsOverride.MeasureString(watermarkFullText, sp.FontObject, new PointF(0, 0), StringFormat.GenericTypographic);
                    // One pixel of height and one symbol width are added to the measured size, so
                    // the drawn text has room beyond the measured box.
                    size.Height += 1;
                    size.Width += sp.SymbolWidth;
                    Bitmap bmp = new Bitmap((int)size.Width, (int)size.Height);
                    // ARGB 0 is fully transparent, so only the text shows once the resource is
                    // flagged transparent.
                    Color clearColor = Color.FromArgb(0);
                    watermarkRes.Transparent = true;
                    using (Graphics gr = Graphics.FromImage(bmp))
                    {
                        gr.TextRenderingHint = Renderer.GetTextRenderringHint();
                        using (SolidBrush br = new SolidBrush(clearColor))
                        {
                            gr.FillRectangle(br, new Rectangle(0, 0, bmp.Width, bmp.Height));
                        }
                        using (SolidBrush br = new SolidBrush(col))
                        {
                            gr.DrawString(watermarkFullText, sp.FontObject, br, 0, 0, sp.StringFormat);
                        }

                        // A bitmap that is already deployed is removed before the new one is
                        // deployed into the same resource.
                        if (watermarkRes.Deployed)
                        {
                            Renderer.ObliterateGraphicResource(watermarkRes);
                        }
                        Renderer.DeployGraphicResource(watermarkRes, bmp);
                    }
                }
                else
                {
                    if (watermarkRes.Deployed)
                    {
                        Renderer.ObliterateGraphicResource(watermarkRes);
                    }
                }
            }
        }

        public Sprite ObjMarkers { get; set; }

        /// <summary>
        /// Returns the occurrence linked to the sprite from OperationMan.EnsureMarkers(false), or
        /// null when that call gives no sprite.
        /// </summary>
        public GraphicOccurrence GetMarkers()
        {
            Sprite sp = OperationMan.EnsureMarkers(false);
            if (sp != null)
            {
                return sp.Occurrence_Link;
            }
            return null;
        }
    }
}
