/*
 * Declares the file storage module for the application. Its component container is disposed
 * together with the module, and the module adds no setup of its own.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.Persistent.BaseImpl;

namespace TaldaNor.FileSystemData {
	public sealed class FileSystemDataModule : ModuleBase {
		private IContainer components;
		public FileSystemDataModule() {
			InitializeComponent();		
		}
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent() {
		}
	}
}
