/*
 * Subscribes to the running document table's events when constructed and ends that subscription in
 * Dispose. Every event handler here only returns S_OK, so no document open, lock, save, attribute
 * or window event changes any state. A private static iterator walks the table's open documents
 * and yields each document's cookie.
 */
namespace Selmetra.Metcal.Editor.Project
{
   using System;
   using System.Collections.Generic;

   using Microsoft.VisualStudio;
   using Microsoft.VisualStudio.Shell.Interop;

   public class RunningDocTableTracker : IDisposable, IVsRunningDocTableEvents2, IVsRunningDocTableEvents, IVsRunningDocTableEvents3, IVsRunningDocTableEvents4
   {
      #region Fields

      private IVsRunningDocumentTable rdt;

      /// <summary>
      /// Cookie given back by AdviseRunningDocTableEvents. Dispose hands it back to end the
      /// subscription, so it must keep the value set at construction.
      /// </summary>
      private uint adviseCookie;

      #endregion Fields

      #region Construction Methods

      public RunningDocTableTracker(IVsRunningDocumentTable rdt)
      {
         this.rdt = rdt;
         // Events can arrive as soon as this call returns. The subscription stays active until
         // Dispose is called.
         this.rdt.AdviseRunningDocTableEvents(this, out adviseCookie);
      }

      public void Dispose()
      {
         rdt.UnadviseRunningDocTableEvents(adviseCookie);
      }

      #endregion Construction Methods

      #region IVsRunningDocTableEvents4 Interface

      /// <summary>
      /// Returning S_OK reports the notification as handled. No attribute change is acted on.
      /// </summary>
      public int OnAfterAttributeChange(uint docCookie, uint grfAttribs)
      {
         return VSConstants.S_OK;
      }

      public int OnAfterDocumentWindowHide(uint docCookie, IVsWindowFrame pFrame)
      {
         return VSConstants.S_OK;
      }

      public int OnAfterFirstDocumentLock(uint docCookie, uint dwRDTLockType, uint dwReadLocksRemaining, uint dwEditLocksRemaining)
      {
         return VSConstants.S_OK;
      }

      public int OnAfterSave(uint docCookie)
      {
         return VSConstants.S_OK;
      }

      public int OnBeforeDocumentWindowShow(uint docCookie, int fFirstShow, IVsWindowFrame pFrame)
      {
         return VSConstants.S_OK;
      }

      public int OnBeforeLastDocumentUnlock(uint docCookie, uint dwRDTLockType, uint dwReadLocksRemaining, uint dwEditLocksRemaining)
      {
         return VSConstants.S_OK;
      }

      public int OnAfterAttributeChangeEx(uint docCookie, uint grfAttribs, IVsHierarchy pHierOld, uint itemidOld, string pszMkDocumentOld, IVsHierarchy pHierNew, uint itemidNew, string pszMkDocumentNew)
      {
         return VSConstants.S_OK;
      }

      public int OnBeforeSave(uint docCookie)
      {
         return VSConstants.S_OK;
      }

      public int OnAfterLastDocumentUnlock(IVsHierarchy pHier, uint itemid, string pszMkDocument, int fClosedWithoutSaving)
      {
         return VSConstants.S_OK;
      }

      public int OnAfterSaveAll()
      {
         return VSConstants.S_OK;
      }

      public int OnBeforeFirstDocumentLock(IVsHierarchy pHier, uint itemid, string pszMkDocument)
      {
         return VSConstants.S_OK;
      }

      /// <summary>
      /// Reads one cookie per Next call into a one-slot buffer and stops at the first result other
      /// than S_OK, which includes the end of the list. Because this is an iterator, the enumerator
      /// is only fetched when enumeration begins.
      /// </summary>
      private static IEnumerable<uint> RunningDocumentCookies(IVsRunningDocumentTable rdt)
      {
         IEnumRunningDocuments docs;
         rdt.GetRunningDocumentsEnum(out docs);

         uint[] cookies = new uint[1]; uint fetched;
         while (docs.Next(1, cookies, out fetched) == VSConstants.S_OK)
            yield return cookies[0];
      }

      #endregion IVsRunningDocTableEvents4 Interface                  
   }
}
