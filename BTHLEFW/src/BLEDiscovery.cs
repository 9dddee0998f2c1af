/*
 * BLEDiscovery forwards start, stop, dispose, error state and results to one WatcherLauncherBase
 * object. Each forwarded call is guarded by the watcher's Scanning flag: start only when idle,
 * stop only while scanning, dispose only when idle. WatcherLauncherBase keeps the shared state: a
 * volatile scanning flag, a volatile error state and the list of found devices. Its virtual scan
 * methods do nothing and return false unless a subclass overrides them.
 */
using System.Collections.Generic;

namespace BTHLEFW
{
   /// <summary>
   /// Wraps one watcher chosen by scan mode. AdvertismentWatcher leaves watcher null, and then
   /// ScanStart and ScanStop return false and ScanDispose does nothing.
   /// </summary>
   public class BLEDiscovery
   {


      BLEScanMode ScanMode = BLEScanMode.DeviceWatcher;

      WatcherLauncherBase watcher = null;

      

      public BLEDiscovery(BLEScanMode ScanMode)
      {
         this.ScanMode = ScanMode;


         switch (ScanMode)
         {

            case BLEScanMode.DeviceWatcher:

               watcher = new DeviceWatcherLauncher();
               
               
               break;

            case BLEScanMode.AdvertismentWatcher:

               watcher = null;
               
               
               
               break;

         }


      }

      /// <summary>
      /// DiscoveryNoWatcher is reported when no watcher was created.
      /// </summary>
      public BLEErrorState ErrorState
      {
         get
         {
            if (watcher != null)
               return watcher.ErrorState;
            else
               return BLEErrorState.DiscoveryNoWatcher;
         }
      }


      public List<BLEDeviceDescription> GetDetectedDevices()
      {
         if(watcher!=null)
         {
            // Returns the watcher's own list rather than a copy, so later clears by the watcher
            // empty what the caller holds.
            return watcher.DescList;
         }

 
         return null;
      }



      public bool ScanStart()
      {
            // Calling while already scanning returns false without touching the watcher.
            if (watcher != null && watcher.Scanning == false) return watcher.ScanStart();
         return false;
        
      }


      public bool ScanStop()
      {
         if (watcher != null && watcher.Scanning == true) return watcher.ScanStop();
         return false;

      }

 
      public void ScanDispose()
      {
         if (watcher != null && watcher.Scanning == false)
            watcher.ScanDispose();

      }

   }




   class WatcherLauncherBase
   {
      protected bool DebugMessages = true;


      protected volatile bool _scanning  ;



      protected volatile BLEErrorState _errorState  =  BLEErrorState.Unknown;


       public BLEErrorState ErrorState
      {
         get
         {
            return _errorState;
         }
         protected set
         {
            _errorState = value;
         }
      }


      public List<BLEDeviceDescription> DescList = null;


      /// <summary>
      /// Reuses the existing list when there is one, so lists already handed out by
      /// GetDetectedDevices are emptied too.
      /// </summary>
      protected void ClearDescritionList()
      {
         if (DescList != null)
            DescList.Clear();
         else
            DescList = new List<BLEDeviceDescription>();
      }

      /// <summary>
      /// Returns the first description whose Name equals the argument exactly, or null when there
      /// is none.
      /// </summary>
      protected  BLEDeviceDescription GetDeviceDescriptionByName(string Name)
      {

         if (DescList == null)
            return null;
         else
         {
            foreach (BLEDeviceDescription desc in DescList)
            {
               if (desc.Name == Name)
                  return desc;

            }
            return null;

         }
      }


      public bool Scanning
      {
         get
         {
            return _scanning;

         }

      }




      public WatcherLauncherBase()
      {

      }


      public virtual bool ScanStart()
      {
         return false;

      }


      public virtual bool ScanStop()
      {
         return false;

      }


      public virtual void ScanDispose()
      {


      }
   }



}
