/*
 * Provides two static helpers: a dispose sequence that runs only once, used by the view models,
 * and a folder path built from the system drive's root plus the application's company and product
 * names.
 */
using FirmwareUpdateUtilities.Exceptions;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.AccessControl;
using System.Security.Policy;
using System.Security.Principal;
using System.Windows.Forms;

namespace FirmwareUpdateUtilities
{
  public class UtilityMethods
  {
    public static void DisposeImplementation(
      bool disposing, 
      ref bool isDisposed, 
      Action actManaged, 
      Action actCallBase, 
      Action actUnmanaged = null )
    {
      if (isDisposed)
        return;

      // The flag is set before any action runs, so a repeated or nested call returns at once; the
      // actions run as managed (only when disposing), then unmanaged, then base.
      isDisposed = true;

      if (disposing && (null != actManaged))
        actManaged.Invoke();

      if (null != actUnmanaged)
        actUnmanaged.Invoke();

      if( null != actCallBase )
        actCallBase.Invoke();
    }

    public static string GetAccessibleFolder()
    {
      string ret;

      string path = Path.Combine(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)), Application.CompanyName, Application.ProductName);


      ret = path;
      return ret;
    }
  }
}
