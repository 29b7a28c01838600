/*
 * Supplies assemblies the runtime fails to find by loading them from resources embedded in this
 * assembly. Initialize creates at most one instance, and its constructor attaches the handler to
 * AppDomain.AssemblyResolve. Each request is cut to its short name, which is hashed with MD5 over
 * its UTF-16 bytes; the resource is then looked up as DLL_ followed by the Base64 form of that
 * hash. Loaded assemblies are cached by short name, so any later request with that name, whatever
 * version it asks for, gets the cached assembly.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;

namespace Report.MainReport.Loader
{
	internal class EmbeddedAssemblyResolver
	{
		/// <summary>
		/// Set by Initialize so a second call attaches no second handler.
		/// </summary>
		private static bool initialized = false;
		// constructor
		[MethodImpl(MethodImplOptions.NoInlining)]
		public EmbeddedAssemblyResolver()
		{
			AppDomain currentDomain = AppDomain.CurrentDomain;
			currentDomain.AssemblyResolve += new ResolveEventHandler(this.OnAssemblyResolve); 

		}

		/// <summary>
		/// Cache from short name to loaded assembly, created on the first resolve event.
		/// </summary>
		private Hashtable loadedAssemblies;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Initialize()
		{
			if(!EmbeddedAssemblyResolver.initialized)
			{
				EmbeddedAssemblyResolver.initialized = true;
				new EmbeddedAssemblyResolver();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
		{	
			if(loadedAssemblies == null)
			{
				loadedAssemblies = new Hashtable();
			}	
				
			// A failed lookup or load adds no entry, so the next request for that name searches
			// the resources again.
			if(this.loadedAssemblies[this.GetShortName(args.Name.Trim())] == null)
			{
				try
				{
					RSACryptoServiceProvider.UseMachineKeyStore = true;
					MD5CryptoServiceProvider md5CryptoServiceProvider = new MD5CryptoServiceProvider();
					byte[] bytes = System.Text.Encoding.Unicode.GetBytes(this.GetShortName(args.Name.Trim()));
					string name = "DLL_" + System.Convert.ToBase64String(md5CryptoServiceProvider.ComputeHash(bytes));
					Stream manifestResourceStream = typeof(EmbeddedAssemblyResolver).Assembly.GetManifestResourceStream(name);
					if(manifestResourceStream != null)
					{
						try
						{
							BinaryReader binaryReader = new BinaryReader(manifestResourceStream);
							binaryReader.BaseStream.Position = 0L;
							byte[] array = new byte[manifestResourceStream.Length];
							binaryReader.Read(array, 0, array.Length);
							binaryReader.Close();
							Assembly assembly = Assembly.Load(array);
							// The key is the loaded assembly's own short name; if it differs from
							// the requested one, the lookup below returns null.
							this.loadedAssemblies.Add(this.GetShortName(assembly.FullName.Trim()), assembly); 
						}
						catch
						{

						}
					}
				}
				catch(Exception)
				{
					
				}
			}
			string text = "";
			string text2 = "";
			Assembly result = null;
			try
			{
				text = args.Name.Trim();
				text2 = this.GetShortName(text);
				if(this.loadedAssemblies[text2] != null)
				{
					result = (Assembly)this.loadedAssemblies[text2];
				}
			}
			catch
			{
				
			}
			return result;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string GetShortName(string b)
		{
			string text = b.Trim();
			int num = text.IndexOf(',');
			if(num >= 0)
			{
				text = text.Substring(0, num); 
			}
			return text;
		}
	}
}
