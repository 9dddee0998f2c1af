/*
 * Runs two kinds of developer checks from one form. CheckMessages compares every entry of the
 * Strings resources in en-GB against the current UI culture's translation and collects mismatches
 * in '|' segments, message-box commands, {0}/{1} placeholders and trailing punctuation, then
 * copies the report to the clipboard and shows it. Populate fills a gallery bound to
 * ErrorGallerySource with one row per EEG9ErrorCode, and picking a row replays that error through
 * ErrorManager. The buttons call Launch, which opens a fixed device description at the chosen data
 * rate and the sampling frequency held in the static Freq, identifies the device and closes it.
 * The gallery stays empty until Setup is called.
 */
using System ;
using System.Collections.Generic ;
using System.ComponentModel ;
using System.Drawing ;
using System.Text ;
using System.Windows.Forms ;
using Elegant.Ui ;
using MessageBox = System.Windows.Forms.MessageBox;

using Ralvidor.CommonData ;
using Ralvidor.CommonData.GallerySupport ;
using Ralvidor.Essentials ;
using Ralvidor.Hardware ;
using System.Linq;

namespace Ralvidor.EEG9.Dialogs
   {
   /// <summary>
   /// Gallery payload that pairs an error code with its display text; ToString returns only the
   /// code's enum name, not Text.
   /// </summary>
   struct errorObject
       {
       public EEG9ErrorCode code ;
       public string Text ;
       public errorObject( EEG9ErrorCode code , string Text )
           {
           this.code = code ;
           this.Text = Text ;
           }

       public override string ToString ( )
           {
           return code.ToString ( ) ;
           }
       }

   /// <summary>
   /// Form whose gallery and buttons are built in InitializeComponent, which also wires every event
   /// handler below.
   /// </summary>
   public class LangTestDlg : System.Windows.Forms.Form
       {
       private IContainer components ;
       private GalleryExt galleryErrors ;
       private System.Windows.Forms.Button button1 ;
       private System.Windows.Forms.Button button2 ;
       private System.Windows.Forms.Button buttonDetect ;
       private System.Windows.Forms.Button buttonDoesNotMatter ;
       private System.Windows.Forms.Button buttonDetect2 ;

       /// <summary>
       /// The gallery is bound to ErrorGallerySource here, but no rows exist until Setup runs
       /// Populate; tooltips and custom drawing both read each item's UserValue property.
       /// </summary>
       public LangTestDlg ( )
           {
           InitializeComponent ( ) ;
           galleryErrors.DataSource = ErrorGallerySource ;
           galleryErrors.ItemTooltipTextPropertyName = "UserValue" ;
           // Only three buttons stay visible; the 1M and 2M buttons are created and wired but
           // hidden.
           button1.Visible=false;
           button2.Visible=false;
           }

       /// <summary>
       /// Field initializers run before the constructor body, so this list already exists when the
       /// constructor assigns it as the gallery's DataSource.
       /// </summary>
       BindingList<GalleryValue<errorObject>> ErrorGallerySource = new BindingList<GalleryValue<errorObject>>( ) { AllowEdit = true , AllowNew = true , AllowRemove = true } ;

       private void TestDlg_Load ( object sender , EventArgs e )
           {
           }

       /// <summary>
       /// Runs the resource check first, so any report dialog appears before the gallery is filled;
       /// it returns true on every path.
       /// </summary>
       public bool Setup ( )
           {
           CheckMessages ( ) ;
           Populate ( ) ;
           return true ;
           }

       /// <summary>
       /// Adds one row per value returned by Enum.GetValues, each carrying an errorObject and the
       /// text shown in the gallery; the rows are added inside the callback handed to
       /// ErrorGallerySource.Populate.
       /// </summary>
       private void Populate ( )
           {
           Array errors = Enum.GetValues ( typeof ( EEG9ErrorCode ) ) ;
           ErrorGallerySource.Populate ( ( ) =>
               {
               foreach ( EEG9ErrorCode error in errors )
                   {
                   Icon icon = null ;
                   // Uses the same fixed literal arguments as galleryErrors_SelectedItemChanged,
                   // which fetches this text again to choose how to replay the error.
                   string text = ErrorManager.GetErrorText ( error , "MESSAGEA" , "MESSAGEB" , ref icon ) ;
                   // Row text is the enum name, three spaces, a tab, then the message; a code
                   // named X with text Y shows as X, three spaces, a tab, then Y.
                   string st = error.ToString ( )+"   \t"+ text ;

                   errorObject eo = new errorObject ( error , st ) ;
                   icon = null ;
                   var item=new GalleryValue<errorObject> ( eo , st , icon == null ? null : icon.ToBitmap() ) ;
                   ErrorGallerySource.Add ( item ) ;
                   }
               } , true ) ;
           }


       /// <summary>
       /// Keys and English values are read from the en-GB resource set into two parallel lists, so
       /// index i of keys and en always refers to the same entry. Each report line ends with the
       /// key, and nothing is shown when every key passes.
       /// </summary>
       void CheckMessages ( )
           {
           StringBuilder sb = new StringBuilder() ;
           var rm = new System.Resources.ResourceManager( typeof(Strings)) ;
           var en=new List<string> () ;
           var keys=new List<string> () ;
           // createIfNotExists and tryParents are both true, so the set is loaded on demand and
           // may fall back to a parent culture's resources.
           var enRS = rm.GetResourceSet( System.Globalization.CultureInfo.CreateSpecificCulture( "en-GB" ), true , true ) ;

           foreach ( System.Collections.DictionaryEntry entry in enRS )
               {
               var s = entry.Key.ToString ( ) ;
               var value = (string)entry.Value ;
               keys.Add ( s ) ;
               en.Add ( value ) ;
               }

           var text = new List<string> () ;
           var RS = rm.GetResourceSet( System.Globalization.CultureInfo.CurrentUICulture , true , true ) ;
              {

              foreach ( System.Collections.DictionaryEntry entry in RS )
                  {
                  var value = (string)entry.Value ;
                  text.Add ( value ) ;
                  }
              }

           // These are the placeholder endings an English text may finish with; the end-of-text
           // check below requires the translation to finish the same way.
           var endChars=new List<string> () ;
           endChars.Add ( "{0}" ) ;
           endChars.Add ( "|{0}" ) ;
           endChars.Add ( "||{0}" ) ;
           endChars.Add ( "{1}" ) ;
           endChars.Add ( "|{1}" ) ;
           endChars.Add ( "||{1}" ) ;
           // Each key is checked against its translation in the current UI culture, looked up
           // by key, with the resource manager's usual fallback to parent cultures.
           for ( int i = 0 ; i<en.Count ; i++ )
               {
               var eng = en [ i ] ;
               var key = keys [ i ] ;
               var txt = rm.GetString ( key , System.Globalization.CultureInfo.CurrentUICulture ) ;
               // Only texts containing '|' get segment checks. Both sides are split on every '|',
               // so 'A|B|{0}' gives three segments, and the translation must split into as many.
               if ( eng.Contains ( "|" ) )
                  {
                  var engParts = eng.Split ( new char [ ] { '|' } ) ;
                  var trnParts = txt.Split ( new char [ ] { '|' } ) ;
                  if ( engParts.Length != trnParts.Length )
                      {
                      var s = "Miscount '|'. Код: "+key ;
                      sb.AppendLine ( s ) ;
                      }
                  // Keys starting with ErrorMsg_Extention skip the message-box command parse; the
                  // else branch compares their fourth segment instead.
                  if ( !key.StartsWith ( "ErrorMsg_Extention" ) )
                      {
                      // The variable names run opposite to their sources: engBox is parsed from
                      // the translation and txtBox from the English text. As a result, in the
                      // messages below the first value printed is the English one.
                      var engBox = CommonProc.SplitMBoxString ( txt ) ;
                      var txtBox = CommonProc.SplitMBoxString ( eng ) ;
                      // If either text yields no Commands, no command check is made. Otherwise the
                      // counts must agree, each pair of commands must have the same length, and
                      // for commands with more than two elements the element at index 2 must be
                      // identical on both sides and, when non-empty, start with '#'.
                      if ( engBox.Commands != null && txtBox.Commands != null )
                          {
                          if ( engBox.Commands.Length == txtBox.Commands.Length )
                              {
                              for ( int j = 0 ; j<engBox.Commands.Length ; j++ )
                                  {
                                  var engCmd = engBox.Commands [ j ] ;
                                  var txtCmd = txtBox.Commands [ j ] ;
                                  if ( engCmd.Length == txtCmd.Length )
                                      {
                                      if ( engCmd.Length > 2 )
                                          {
                                          if ( engCmd [ 2 ] == txtCmd [ 2 ] )
                                              {
                                              if ( !string.IsNullOrEmpty ( engCmd [ 2 ] ) )
                                                  {
                                                  if ( !engCmd [ 2 ].StartsWith ( "#" ) )
                                                      {
                                                      var s = "Command wrong start: "+txtCmd [ 2 ]+" vs "+engCmd [ 2 ]+" Код: "+key ;
                                                      sb.AppendLine ( s ) ;
                                                      }
                                                  }
                                              }
                                          else
                                              {
                                              var s = "Command mismatch "+j+" "+txtCmd [ 2 ]+" vs "+engCmd [ 2 ]+" Код: "+key ;
                                              sb.AppendLine ( s ) ;
                                              }
                                          }
                                      }
                                  else
                                      {
                                      var s = "Command "+j+" miscount. Код: "+key ;
                                      sb.AppendLine ( s ) ;
                                      }
                                  }
                              }
                          else
                              {
                              var s = "Commands miscount. Код: "+key ;
                              sb.AppendLine ( s ) ;
                              }
                          }
                  }
                  else
                  {
                  // For extension keys, the trimmed fourth segment (index 3) must be the same in
                  // both texts and, if non-empty, start with '#'. For example, '#x' on both sides
                  // passes, 'x' on both sides reports a wrong start, and '#x' against '#y' reports
                  // a mismatch.
                  if ( engParts.Length > 3 && trnParts.Length > 3 )
                      {
                      var eng1 = engParts [ 3 ].Trim ( ) ;
                      // A translation with fewer segments is already reported by the miscount
                      // check above.
                      var text1 = trnParts [ 3 ].Trim ( ) ;
                      if ( eng1 == text1 )
                          {
                          if ( !string.IsNullOrEmpty ( eng1 ) )
                              {
                              if ( !eng1.StartsWith ( "#" ) )
                                  {
                                  var s = "Extention Command wrong start: "+eng1+" vs "+text1+" Код: "+key ;
                                  sb.AppendLine ( s ) ;
                                  }
                              }
                          }
                      else
                          {
                          var s = "Extention Command mismatch  "+eng1+" vs "+text1+" Код: "+key ;
                          sb.AppendLine ( s ) ;
                          }
                      }
                  }

                  // With equal segment counts, {0}, {1} and {2} are checked segment by segment.
                  // English 'A {0}|B' against 'A|B {0}' reports Mismatch {0} because the
                  // placeholder moved to another segment. Unequal counts are reported again here
                  // as Parts Miscount, in addition to the '|' miscount line.
                  if ( engParts.Length == trnParts.Length )
                      {
                      for ( int k = 0 ; k<3 ; k++ )
                          {
                          // The doubled braces are escapes, so k = 1 yields the literal text {1}.
                          var es = string.Format ( "{{{0}}}" , k ) ;
                          for ( int l = 0 ; l<engParts.Length ; l++ )
                              {
                              if ( engParts [ l ].Contains ( es ) )
                                  {
                                  if ( !trnParts [ l ].Contains ( es ) )
                                      {
                                      var s = "Mismatch "+es+" Код: "+key ;
                                      sb.AppendLine ( s ) ;
                                      }
                                  }
                              }
                          }
                      }
                  else
                      {
                      var s = "Parts Miscount  Код: "+key ;
                      sb.AppendLine ( s ) ;
                      }
                  }

               // These two checks run for every key and only test presence anywhere in the text,
               // so a placeholder used twice in English and once in the translation passes.
               if ( eng.Contains ( "{0}" ) )
                   {
                   if ( !txt.Contains ( "{0}" ) )
                       {
                       var s = "Miscount '{0}'. Код: "+key ;
                       sb.AppendLine ( s ) ;
                       }
                   }

               if ( eng.Contains ( "{1}" ) )
                   {
                   if ( !txt.Contains ( "{1}" ) )
                       {
                       var s = "Miscount '{1}'. Код: "+key ;
                       sb.AppendLine ( s ) ;
                       }
                   }

               // Looks at the English text only. A trailing '|' leaves an empty last segment after
               // Split, and it is reported whatever the translation is.
               if ( eng.Trim ( ).EndsWith ( "|" ) )
                   {
                   var s = "Ends with '|'. Код: "+key ;
                   sb.AppendLine ( s ) ;
                   }

               // The ASCII three dots and the single ellipsis character are accepted
               // interchangeably on either side.
               if ( eng.Trim ( ).EndsWith ( "..." ) || eng.Trim ( ).EndsWith ( "…" ) )
                   {
                   if ( !txt.Trim ( ).EndsWith ( "..." ) && !txt.Trim ( ).EndsWith ( "…" ) )
                       {
                       var s = "Ends with '...' mismatch. Код: "+key ;
                       sb.AppendLine ( s ) ;
                       }
                   }

               // Likewise, the ASCII colon and the full-width colon count as the same ending.
               if ( eng.Trim ( ).EndsWith ( ":" ) || eng.Trim ( ).EndsWith ( "：" ) )
                   {
                   if ( !txt.Trim ( ).EndsWith ( ":" ) && !txt.Trim ( ).EndsWith ( "：" ) )
                       {
                       var s = "Ends with ':' mismatch. Код: "+key ;
                       sb.AppendLine ( s ) ;
                       }
                   }

               // Any exception inside this block is caught and ignored, so that key simply gets no
               // end-of-text report.
               try
                  {
                  foreach ( var item in endChars )
                      {
                      // The endings overlap. English ending in '||{0}' also ends with '|{0}' and
                      // '{0}', so all three are tested, and a translation ending in '|{0}' is
                      // reported only for '||{0}'.
                      if ( eng.Trim ( ).EndsWith ( item ) )
                          {
                          var ee = txt ;
                          // Spaces are removed from the translation before comparing, so '| {0}'
                          // still matches the ending '|{0}'; other whitespace is left in place.
                          if ( txt.Contains ( ' ' ) )
                              {
                              ee = txt.Replace ( " " , "" ) ;
                              }
                          if ( !ee.Trim ( ).EndsWith ( item ) )
                              {
                              var s = "End mismatch <"+item+">. Код: "+key ;
                              sb.AppendLine ( s ) ;
                              }
                          }
                      }
                  }
               catch
                  {

                  }
               }

           // The report goes to the clipboard as well as a message box so it can be pasted. The
           // length guard also keeps Clipboard.SetText from receiving an empty string, which it
           // rejects.
           if ( sb.Length > 0 )
               {
               var s = sb.ToString ( ) ;
               Clipboard.SetText ( s ) ;
               MessageBox.Show ( s ) ;
               }
           }

       /// <summary>
       /// Custom draw handler for the gallery. Items that are not GalleryValue&lt;errorObject&gt;
       /// are not drawn by it. The colour comes from fixed arguments, so every row is drawn with
       /// the same colour whatever its state.
       /// </summary>
       protected virtual void galleryDrawItem ( object sender , GalleryDrawItemEventArgs e )
           {
           var item = e.Item as GalleryValue<errorObject> ;
           if ( item is null )
               {
               return ;
               }
           Color color = GalleryExt.GetItemColor_ ( true , false , false ) ;
           GalleryExt.DrawGalleryItem ( e.Graphics , sender as Gallery , item.UserValue , item.Thumbnail , color ) ;
           }

       private void galleryErrors_PreviewMouseClick ( object sender , PreviewMouseEventArgs e )
           {
           }

       private void galleryErrors_PreviewMouseDoubleClick ( object sender , PreviewMouseEventArgs e )
           {
           }

       /// <summary>
       /// Replays the picked error through ErrorManager; selection changes made in code rather than
       /// by the user are ignored.
       /// </summary>
       private void galleryErrors_SelectedItemChanged ( object sender , GallerySelectedItemChangedEventArgs e )
           {
           if ( e.CausedByUser )
               {
               var item = galleryErrors.SelectedItem as GalleryValue<errorObject> ;
               if ( item is null )
                   {
                   return ;
                   }
               var eo = item.Value ;
               var error = eo.code ;
               Icon icon = null ;
               string text = ErrorManager.GetErrorText ( error , "MESSAGEA" , "MESSAGEB" , ref icon ) ;
               // The re-fetched text decides the path: a leading '|' sends the code to
               // ProcessError, and anything else goes to ProcessErrorSimple.
               if ( text.StartsWith ( "|" ) )
                   {
                   // unchecked is needed because 0xFF000000 does not fit in int. The mask keeps
                   // the top byte, so 0x01000005 gives 0x01000000 and takes the device branch,
                   // while 0x02000005 gives 0x02000000 and does not. The device branch passes a
                   // DeviceDescription with a fixed Resource_EEG and an OK button.
                   if ( ( (int)error & unchecked ( (int)0xFF000000 ) ) == 0x01000000 )
                       {
                       var DeviceDescription = new DeviceDescription ( HardwareClassID.HardwareClass_USB , ProtocolClassID.ProtocolClass_System_Device_EEG ) ;
                       DeviceDescription.Resource = new Resource_EEG ( (VendorID)1 , 96 , "00000000" ) ;
                       ErrorManager.ProcessError ( DeviceDescription , eo.code , "'MESSAGEA'" , MBoxButtons.OK ) ;
                       }
                   else
                       {
                       ErrorManager.ProcessError ( eo.code , "'MESSAGEA'" ) ;
                       }
                   }
               else
                   {
                   ErrorManager.ProcessErrorSimple ( eo.code ) ;
                   }
               }
           }
       /// <summary>
       /// Static, so the value is shared by every instance of the dialog and persists between
       /// clicks. The Detect buttons set it, while Launch(0), Launch(1) and Launch(2) use whatever
       /// was last set, which is 250 at start.
       /// </summary>
       public static int Freq=250;
       /// <summary>
       /// Opens a device from a fixed description, runs Identify, then closes it. smode picks the
       /// data rate: 0 is does-not-matter, 1 is 1M, 2 is 2M and 4 is auto; any other value leaves
       /// DataRate unchanged. If Open returns false, nothing else happens and no message is shown.
       /// </summary>
       public void Launch(int smode)
           {
           DeviceInput dvc = new DeviceInput ( ) ;

               DeviceDescription DeviceDescription = new DeviceDescription ( HardwareClassID.HardwareClass_USB , unchecked ( (ProtocolClassID)0x80000223 ) , (ProtocolMode)16 ) ;
               string address = "84BA2000BF43" ;
               string serial = "5972001" ;
               DeviceDescription.Address = address ;
               DeviceDescription.DriverSerialNumber = serial ;
                   switch ( smode )
                       {
                       case 0: DeviceDescription.DataRate = LowLevelConnectionDataRate.LLCDR_DoesNotMatter ;
                           break ;
                       case 1:
                           DeviceDescription.DataRate = LowLevelConnectionDataRate.LLCDR_1M ;
                           break ;
                       case 2:
                           DeviceDescription.DataRate = LowLevelConnectionDataRate.LLCDR_2M ;
                           break ;
                       case 4:
                           DeviceDescription.DataRate = LowLevelConnectionDataRate.LLCDR_Auto ;
                           break ;
                       }

               // Both the sampling and carrier sampling frequencies are set from Freq, so after
               // Detect (2000) both become 2000.
               var resource = DeviceDescription.Resource as Resource_MultiChannel ;
               resource.EmitterFactory.SamplingFrequency=Freq ;
               resource.EmitterFactory.CarrierSamplingFrequency=Freq ;
               if ( dvc.Open(DeviceDescription))
                  {
                  dvc.Identify ( true ) ;
                  // The two one-second sleeps run on the thread that called Launch. From a button
                  // click that is the UI thread, so the form stops responding for at least two
                  // seconds.
                  System.Threading.Thread.Sleep ( 1000 ) ;
                  dvc.Close ( false ) ;
                  System.Threading.Thread.Sleep ( 1000 ) ;
                  }
           }

       private void button1_Click ( object sender , EventArgs e )
           {
           Launch ( 1 ) ;
           }

       private void button2_Click ( object sender , EventArgs e )
           {
           Launch ( 2 ) ;
           }

       private void buttonDetect_Click ( object sender , EventArgs e )
           {
           // Freq is set before Launch because Launch reads it when configuring the resource.
           Freq=250 ;
           Launch ( 4 ) ;
           }

       private void buttonDetect2_Click ( object sender , EventArgs e )
           {
           // Same path as Detect (250), with 2000 written to Freq first.
           Freq=2000 ;
           Launch ( 4 ) ;
           }

       private void buttonDoesNotMatter_Click ( object sender , EventArgs e )
           {
           Launch ( 0 ) ;
           }

       /// <summary>
       /// components is disposed only when disposing is true and it exists; base.Dispose runs in
       /// every case.
       /// </summary>
       protected override void Dispose ( bool disposing )
           {
           if ( disposing && components != null )
               {
               components.Dispose ( ) ;
               }
           base.Dispose ( disposing ) ;
           }

       /// <summary>
       /// Builds and wires all controls. BeginInit on the gallery and its popup defers their setup
       /// until the matching EndInit calls at the end, and SuspendLayout holds layout until
       /// ResumeLayout.
       /// </summary>
       private void InitializeComponent ( )
           {
           galleryErrors = new GalleryExt ( ) ;
           button1 = new System.Windows.Forms.Button ( ) ;
           button2 = new System.Windows.Forms.Button ( ) ;
           buttonDetect = new System.Windows.Forms.Button ( ) ;
           buttonDoesNotMatter = new System.Windows.Forms.Button ( ) ;
           buttonDetect2 = new System.Windows.Forms.Button ( ) ;
           ( (ISupportInitialize)galleryErrors ).BeginInit ( ) ;
           ( (ISupportInitialize)galleryErrors.Popup ).BeginInit ( ) ;
           SuspendLayout ( ) ;

           galleryErrors.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right ;
           galleryErrors.AutoScrollMinSize = new Size ( 0 , 0 ) ;
           galleryErrors.ExpandButtonVisible = false ;
           galleryErrors.Id = "3768847e-e3ed-464f-9c62-fe2d3bce0725" ;
           galleryErrors.ItemDrawMode = (GalleryItemDrawMode)1 ;
           galleryErrors.ItemHeight = 20 ;
           galleryErrors.ItemWidth = 1000 ;
           galleryErrors.Location = new Point ( 9 , 9 ) ;
           // A minimum and maximum of one item per row give a single-column list of error rows,
           // each 20 pixels high.
           galleryErrors.MaximumItemsInRowCount = 1 ;
           galleryErrors.MinimumItemsInRowCount = 1 ;
           galleryErrors.Name = "galleryErrors" ;
           galleryErrors.Popup.KeepPopupsWithOffsetPlacementWithinPlacementArea = false ;
           galleryErrors.Popup.PlacementMode = (PopupPlacementMode)3 ;
           galleryErrors.Popup.Size = new Size ( 100 , 100 ) ;
           galleryErrors.Size = new Size ( 526 , 424 ) ;
           galleryErrors.TabIndex = 0 ;
           galleryErrors.Text = "gallery1" ;
           // DrawItem, SelectedItemChanged and the two preview handlers are wired here; the
           // preview handlers and the Load handler have empty bodies.
           galleryErrors.DrawItem += new EventHandler<GalleryDrawItemEventArgs> ( galleryDrawItem ) ;
           galleryErrors.SelectedItemChanged += new EventHandler<GallerySelectedItemChangedEventArgs> ( galleryErrors_SelectedItemChanged ) ;
           galleryErrors.PreviewMouseClick += new PreviewMouseEventHandler ( galleryErrors_PreviewMouseClick ) ;
           galleryErrors.PreviewMouseDoubleClick += new PreviewMouseEventHandler ( galleryErrors_PreviewMouseDoubleClick ) ;

           // button1 and button2 are set up and wired like the other buttons but are hidden by the
           // constructor.
           button1.Location = new Point ( 355 , 478 ) ;
           button1.Name = "button1" ;
           button1.Size = new Size ( 62 , 43 ) ;
           button1.TabIndex = 1 ;
           button1.Text = "1M" ;
           button1.UseVisualStyleBackColor = true ;
           button1.Click += new EventHandler ( button1_Click ) ;

           button2.Location = new Point ( 423 , 478 ) ;
           button2.Name = "button2" ;
           button2.Size = new Size ( 62 , 43 ) ;
           button2.TabIndex = 2 ;
           button2.Text = "2M" ;
           button2.UseVisualStyleBackColor = true ;
           button2.Click += new EventHandler ( button2_Click ) ;

           buttonDetect.ForeColor = SystemColors.ActiveCaptionText ;
           buttonDetect.Location = new Point ( 169 , 453 ) ;
           buttonDetect.Name = "buttonDetect" ;
           buttonDetect.Size = new Size ( 109 , 43 ) ;
           buttonDetect.TabIndex = 1 ;
           buttonDetect.Text = "Detect (250)" ;
           buttonDetect.UseVisualStyleBackColor = true ;
           buttonDetect.Click += new EventHandler ( buttonDetect_Click ) ;

           buttonDoesNotMatter.ForeColor = SystemColors.ActiveCaptionText ;
           buttonDoesNotMatter.Location = new Point ( 38 , 478 ) ;
           buttonDoesNotMatter.Name = "buttonDoesNotMatter" ;
           buttonDoesNotMatter.Size = new Size ( 125 , 43 ) ;
           buttonDoesNotMatter.TabIndex = 1 ;
           buttonDoesNotMatter.Text = "Does Not Matter" ;
           buttonDoesNotMatter.UseVisualStyleBackColor = true ;
           buttonDoesNotMatter.Click += new EventHandler ( buttonDoesNotMatter_Click ) ;

           buttonDetect2.ForeColor = SystemColors.ActiveCaptionText ;
           buttonDetect2.Location = new Point ( 169 , 502 ) ;
           buttonDetect2.Name = "buttonDetect2" ;
           buttonDetect2.Size = new Size ( 109 , 43 ) ;
           buttonDetect2.TabIndex = 1 ;
           buttonDetect2.Text = "Detect (2000)" ;
           buttonDetect2.UseVisualStyleBackColor = true ;
           buttonDetect2.Click += new EventHandler ( buttonDetect2_Click ) ;

           AutoScaleDimensions = new SizeF ( 8F , 19F ) ;
           AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font ;
           ClientSize = new Size ( 544 , 569 ) ;
           Controls.Add ( button2 ) ;
           Controls.Add ( buttonDoesNotMatter ) ;
           Controls.Add ( buttonDetect2 ) ;
           Controls.Add ( buttonDetect ) ;
           Controls.Add ( button1 ) ;
           Controls.Add ( galleryErrors ) ;
           Font = new Font ( "Segoe UI" , 8.25F , FontStyle.Regular , GraphicsUnit.Point , ( (byte)( 204 ) ) ) ;
           Name = "LangTestDlg" ;
           Text = "TestDlg" ;
           Load += new EventHandler ( TestDlg_Load ) ;
           ( (ISupportInitialize)galleryErrors.Popup ).EndInit ( ) ;
           ( (ISupportInitialize)galleryErrors ).EndInit ( ) ;
           // Called after both EndInit calls; passing false resumes layout without forcing an
           // immediate layout pass.
           ResumeLayout ( false ) ;
           }
       }
   }
