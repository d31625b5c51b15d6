using System;
using CYCore;

namespace CYDebris.IE
{
	public class IEAddressDebris : Debris
	{

		public const String IE_ADDRESS_KEY = "Software\\Microsoft\\Internet Explorer\\TypedURLs";
		
		public IEAddressDebris () 
		{
		}

		public override int Total
		{
			get
			{
				try
				{
					Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(IE_ADDRESS_KEY);
					// A missing key makes rk null, so the NullReferenceException lands in the
					// catch and the count reads as zero; an open key is closed after the count.
					using (rk) return rk.ValueCount;
				}
				catch
				{
					return 0;
				}
			}
		}

		public override CleanResults clean()
		{	
			// Opened writable because DeleteValue needs write access; a missing key leaves no
			// names to delete.
			Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(IE_ADDRESS_KEY, true);
			String[] names = rk != null ? rk.GetValueNames() : new String[0];
			Data.DeleteAction[] Action = new Data.DeleteAction[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				try
				{
					rk.DeleteValue(names[i], true);
					Action[i] = Data.DeleteAction.DELETED;
				}
				catch
				{
					Action[i] = Data.DeleteAction.NOT_DELETED;
				}
			}
			if (rk != null) rk.Close();
			// Names and Action share indexes, so each entry's outcome lines up with its value
			// name.
			DeleteResults deleteresults = new DeleteResults(names, Action);
			return new CleanResults(null, deleteresults);
		}

	}
}
