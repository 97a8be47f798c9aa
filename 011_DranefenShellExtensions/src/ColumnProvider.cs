/*
 * Gives shell column providers an abstract base whose COM registration creates or deletes a CLSID
 * key named by the type's GUID under HKEY_CLASSES_ROOT, then calls SHChangeNotify so the shell
 * notices. Subclasses supply the three column methods.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Dranefen.ShellExtensions
{
   [ComVisible(false)]	
   public struct HMenu
	{
		public IntPtr handle;
		public HMenu(IntPtr x)
		{
			handle=x;
		}
	}

   
	[ComVisible(false)]	
	public abstract class ColumnProvider: IColumnProvider
	{
		[DllImport("Shell32.dll", EntryPoint="SHChangeNotify") ]
        static private extern void SHChangeNotify(int wEventId,uint uFlags,
          IntPtr dwItem1,IntPtr dwItem2);

		#region IColumnProvider Members

        public abstract Int32 Initialize(LPCSHCOLUMNINIT psci);

		
		
        public abstract Int32 GetColumnInfo(Int32 dwIndex, out SHCOLUMNINFO psci);
        public abstract Int32 GetItemData(LPCSHCOLUMNID pscid, LPCSHCOLUMNDATA pscd, out Object pvarData);

		#endregion

		#region Register/Unregister
		[ComRegisterFunction]
		public static void Register(Type t)
		{
            
			RegistryKey regKey=Registry.ClassesRoot;
			const string CLASS_GUID = "CLSID";

			// CreateSubKey opens the key if it already exists, so registering twice reuses it.
			regKey =regKey.CreateSubKey(CLASS_GUID + @"\{"+t.GUID.ToString()+@"}");
			regKey.SetValue("", t.GetType().Name);	//required

			regKey.Close();
			SHChangeNotify(0x08000000, 0x0, IntPtr.Zero, IntPtr.Zero);
		}

		[ComUnregisterFunction]
		public static void UnRegister(Type t)
		{
			try 
			{
				RegistryKey regKey=Registry.ClassesRoot;
				// DeleteSubKeyTree throws if the key is absent, and the empty catch lets
				// unregistering a type that was never registered still reach the shell
				// notification.
				regKey.DeleteSubKeyTree("CLSID\\{" + t.GUID.ToString() + "}");
			}
			catch{}//intentional
			SHChangeNotify(0x08000000, 0x0, IntPtr.Zero, IntPtr.Zero);
		}
		#endregion
	}

    
}
