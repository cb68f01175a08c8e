using System;
using Word = Microsoft.Office.Interop.Word;
using System.Reflection;

namespace BrireVel.Common.WordMailMerge
{
	/// <summary>
	/// Owns a Word application instance, optionally together with a separate AppDomain created for
	/// it. CreateWordAppProvider makes a uniquely named domain, loads this assembly into it,
	/// creates the provider there by reflection and records the domain. Dispose quits and releases
	/// Word only when it has no active window, then unloads the recorded domain. ForceCloseWord
	/// quits and releases Word whatever windows are open. ActiveWindow turns any COM failure into
	/// null, which is what lets Dispose treat a broken Word as closable. The NormalTemplate is
	/// marked as saved before Quit, and Quit errors are swallowed, but the COM reference is
	/// released either way.
	/// </summary>
	public class WordAppProvider : IDisposable
	{
		public WordAppProvider()
		{
			_wordApplication = new Word.ApplicationClass();
		}

		Word.Application _wordApplication;
		AppDomain _appDomain;
		
		object oMissing = System.Reflection.Missing.Value;
		object oFalse = false;

		public void Dispose()
		{
			if (_wordApplication != null && ActiveWindow == null)
			{
				try
				{
					_wordApplication.NormalTemplate.Saved = true;
					_wordApplication.Quit(ref oMissing, ref oMissing, ref oMissing);
				}
				catch { }
		
				System.Runtime.InteropServices.Marshal.ReleaseComObject(_wordApplication);
				_wordApplication = null;
			}

			if (_appDomain != null)
			{
				System.AppDomain.Unload(_appDomain);
				_appDomain = null;
			}
		}

		public void ForceCloseWord()
		{
			if (_wordApplication != null)
			{
				try
				{
					_wordApplication.NormalTemplate.Saved = true;
					_wordApplication.Quit(ref oMissing, ref oMissing, ref oMissing);
				}
				catch { }

				System.Runtime.InteropServices.Marshal.ReleaseComObject(_wordApplication);
				_wordApplication = null;
			}
		}

		public static WordAppProvider CreateWordAppProvider()
		{
			System.AppDomain domain = System.AppDomain.CreateDomain("WordAppProvider" + Guid.NewGuid());
			Assembly assembly = domain.Load(Assembly.GetExecutingAssembly().FullName);
			WordAppProvider provider = assembly.CreateInstance(typeof(WordAppProvider).Namespace + "." + typeof(WordAppProvider).Name) as WordAppProvider;
			provider.AppDomain = domain;
			return provider;
		}

		public Word.Window ActiveWindow
		{
			get
			{
				try
				{
					return _wordApplication.ActiveWindow;
				}
				catch
				{
					return null;
				}
			}
		}

		public Word.Application WordApp
		{
			get
			{
				return _wordApplication;
			}
		}

		private AppDomain AppDomain
		{
			set
			{
				_appDomain = value;
			}
			get
			{
				return _appDomain;
			}
		}
	}
}
