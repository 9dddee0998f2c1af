using System;
using Ralvidor.CommonData;
using Ralvidor.Parameters;
using Ralvidor.Processing;

namespace Ralvidor.EEG9 {

   /// <summary>
   /// Map window with no overrides of its own; all behaviour comes from ProcessingWindow.
   /// </summary>
   internal class MappingWindow : ProcessingWindow {
      /// <summary>
      /// Parameterless constructor used by the forms designer; it does not bind the window to a
      /// document or session.
      /// </summary>
      private MappingWindow() {
         InitializeComponent();
      }

      internal MappingWindow(DocumentForm form, String SessionID, String WindowID)
         : base(form, SessionID, WindowID) {
         InitializeComponent();
      }
      #region Windows Form Designer generated code
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing) {
         if (disposing) {
            if (components != null) {
               components.Dispose();
            }
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent() {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MappingWindow));
         this.SuspendLayout();
         // 
         // MappingWindow
         // 
         this.ClientSize = new System.Drawing.Size(652, 416);
         this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
         this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
         this.Name = "MappingWindow";
         this.ResumeLayout(false);
         this.PerformLayout();

      }
      #endregion
   }
}
