/*
 * Loads named JPEG images from a per-language resource assembly kept in a subfolder of the entry
 * assembly's directory. ResPath builds the file path from the current UI culture's two-letter
 * name. ResAssembly loads that file, falling back to the "en" subfolder when the file is not
 * found. Each Bitmap property reads ResAssembly again, asks it for one manifest resource stream by
 * exact name and decodes it, returning null when no such resource exists. No Assembly or Bitmap is
 * kept in a field, so every read repeats the load and the decode.
 */
namespace RaltaLia.Instruments.CalsaRen.Resources.Translation
{
	using System.Reflection;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
	/* ********************************************************
		This class provides properties for images included in
		the "images" binary resources file and cached in the
		class member variables.
		This makes faster and easier to manipulate images without
		instantiating specific resource objects.
	   ******************************************************** */
	internal class Images
	{
		// The "Culture" property returns the user's locale string

        static string res = "\\CalsaRen.ExternalRes.dll";
        /// <summary>
        /// Static initializers run once, on first use of the class, so the folder is fixed for the
        /// process. Culture, by contrast, is read again on every access to ResPath. The trailing
        /// backslash added here is what lets ResPath append the culture directly.
        /// </summary>
        static string entryAssemblyFolder = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + @"\";

        /// <summary>
        /// Two-letter ISO language name of the UI culture. It names the satellite subfolder, so
        /// "fr" gives "&lt;exe dir&gt;\fr\CalsaRen.ExternalRes.dll".
        /// </summary>
        internal static string Culture
        {
            get { return System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName; }
        }

        /// <summary>
        /// res already begins with a backslash, so the path reads folder + culture +
        /// "\CalsaRen.ExternalRes.dll".
        /// </summary>
        internal static string ResPath
        {
            get
            {
                // With the entry assembly in C:\App and culture "fr", this yields
                // C:\App\fr\CalsaRen.ExternalRes.dll.
                return entryAssemblyFolder + Images.Culture + Images.res;
            }
        }

        /// <summary>
        /// There is no caching, so the culture file is looked up again on every image read, and a
        /// culture change takes effect on the next read.
        /// </summary>
        internal static Assembly ResAssembly
        {
            get
            {
                // Try to load the culture resource dll
                Assembly resAssembly;
                try
                {
                    // Only FileNotFoundException triggers the fallback. Other load failures, such
                    // as BadImageFormatException, propagate out of the getter.
                    resAssembly = Assembly.LoadFrom(Images.ResPath);
                }
                // If resource dll doesn't exist, then load the default language, which is English
                catch (FileNotFoundException ex)
                {
                    // For a "de" culture with no de subfolder, this loads <exe
                    // dir>\en\CalsaRen.ExternalRes.dll. If that file is missing too, its exception
                    // is not caught here.
                    resAssembly = Assembly.LoadFrom(Images.entryAssemblyFolder + "en\\" + Images.res);
                    // The trace is written after the fallback load, so it is skipped when the
                    // fallback itself throws.
                    Trace.WriteLine("CalsaRenImageRes: " + ex.ToString());
                }

                return resAssembly;
            }
        }

		internal static Bitmap Single_Phase_Rectifier
		{
			get
			{
                // Manifest resource names are matched exactly, including case.
                // GetManifestResourceStream returns null when the name is absent, which the check
                // below turns into a null Bitmap.
                Stream imgStream = Images.ResAssembly.GetManifestResourceStream("Single_Phase_Rectifier.jpg");

				// The stream is not closed, because Image.FromStream needs it open for the
				// lifetime of the returned image.
				if (imgStream != null)
					return (Bitmap) Image.FromStream( imgStream );

				// Callers have to handle null, which is returned when the resource assembly lacks
				// this image.
				return null;
			}
		}
        
        internal static Bitmap Single_Phase_Rectifier_Facade
		{
			get
			{
                // Follows the same load, null check and decode steps as the plain image, using its
                // own resource name.
                Stream imgStream = Images.ResAssembly.GetManifestResourceStream("Single_Phase_Rectifier_Facade.jpg");

				if (imgStream != null)
					return (Bitmap) Image.FromStream( imgStream );

				return null;
			}
		}
		
		internal static Bitmap Single_Phase_Thyristor
		{
			get
			{
                Stream imgStream = Images.ResAssembly.GetManifestResourceStream("Single_Phase_Thyristor.jpg");

				if (imgStream != null)
					return (Bitmap) Image.FromStream( imgStream );

				return null;
			}
		}

        internal static Bitmap Single_Phase_Thyristor_Facade
		{
			get
			{
                Stream imgStream = Images.ResAssembly.GetManifestResourceStream("Single_Phase_Thyristor_Facade.jpg");

				if (imgStream != null)
					return (Bitmap) Image.FromStream( imgStream );

				return null;
			}
		}

        internal static Bitmap Three_Phase_Thyristor
		{
			get
			{
                // The (Bitmap) cast holds for JPEG data, which Image.FromStream decodes to a
                // Bitmap. A resource of another image kind, such as a metafile, would make the
                // cast throw.
                Stream imgStream = Images.ResAssembly.GetManifestResourceStream("Three_Phase_Thyristor.jpg");

				if (imgStream != null)
					return (Bitmap) Image.FromStream( imgStream );

				return null;
			}
		}

        internal static Bitmap Three_Phase_Thyristor_Facade
		{
			get
			{
                Stream imgStream = Images.ResAssembly.GetManifestResourceStream("Three_Phase_Thyristor_Facade.jpg");

				if (imgStream != null)
					return (Bitmap) Image.FromStream( imgStream );

				return null;
			}
		}
        
        internal static Bitmap Three_Phase_Feedback
		{
			get
			{
                Stream imgStream = Images.ResAssembly.GetManifestResourceStream("Three_Phase_Feedback.jpg");

				if (imgStream != null)
					return (Bitmap) Image.FromStream( imgStream );

				return null;
			}
		}

        internal static Bitmap Three_Phase_Feedback_Facade
		{
			get
			{
                Stream imgStream = Images.ResAssembly.GetManifestResourceStream("Three_Phase_Feedback_Facade.jpg");

				if (imgStream != null)
					return (Bitmap) Image.FromStream( imgStream );

				return null;
			}
		}
        
        internal static Bitmap Single_Phase_SSR
		{
			get
			{
                Stream imgStream = Images.ResAssembly.GetManifestResourceStream("Single_Phase_SSR.jpg");

				if (imgStream != null)
					return (Bitmap) Image.FromStream( imgStream );

				return null;
			}
		}

        internal static Bitmap Single_Phase_SSR_Facade
		{
			get
			{
                Stream imgStream = Images.ResAssembly.GetManifestResourceStream("Single_Phase_SSR_Facade.jpg");

				if (imgStream != null)
					return (Bitmap) Image.FromStream( imgStream );

				return null;
			}
		}

        internal static Bitmap Single_Phase_AC_Power
		{
			get
			{
                Stream imgStream = Images.ResAssembly.GetManifestResourceStream("Single_Phase_AC_Power.jpg");

				if (imgStream != null)
					return (Bitmap) Image.FromStream( imgStream );

				return null;
			}
		}

        internal static Bitmap Single_Phase_AC_Power_Facade
		{
			get
			{
                Stream imgStream = Images.ResAssembly.GetManifestResourceStream("Single_Phase_AC_Power_Facade.jpg");

				if (imgStream != null)
					return (Bitmap) Image.FromStream( imgStream );

				return null;
			}
		}

        internal static Bitmap Single_Phase_AC_Power_Burst
		{
			get
			{
                Stream imgStream = Images.ResAssembly.GetManifestResourceStream("Single_Phase_AC_Power_Burst.jpg");

				if (imgStream != null)
					return (Bitmap) Image.FromStream( imgStream );

				return null;
			}
		}

        internal static Bitmap Single_Phase_AC_Power_Burst_Facade
		{
			get
			{
                Stream imgStream = Images.ResAssembly.GetManifestResourceStream("Single_Phase_AC_Power_Burst_Facade.jpg");

				if (imgStream != null)
					return (Bitmap) Image.FromStream( imgStream );

				return null;
			}
		}
        
        internal static Bitmap Single_Phase_AC_Power_Burst_Async
		{
			get
			{
                Stream imgStream = Images.ResAssembly.GetManifestResourceStream("Single_Phase_AC_Power_Burst_Async.jpg");

				if (imgStream != null)
					return (Bitmap) Image.FromStream( imgStream );

				return null;
			}
		}

        internal static Bitmap Single_Phase_AC_Power_Burst_Async_Facade
		{
			get
			{
                Stream imgStream = Images.ResAssembly.GetManifestResourceStream("Single_Phase_AC_Power_Burst_Async_Facade.jpg");

				if (imgStream != null)
					return (Bitmap) Image.FromStream( imgStream );

				return null;
			}
		}


        internal static Bitmap Three_Phase_AC_Power_3S
		{
			get
			{
                Stream imgStream = Images.ResAssembly.GetManifestResourceStream("Three_Phase_AC_Power_3S.jpg");

				if (imgStream != null)
					return (Bitmap) Image.FromStream( imgStream );

				return null;
			}
		}

        /// <summary>
        /// One facade name covers both the 3D and 3S images; there is no separate facade property
        /// for Three_Phase_AC_Power_3S or Three_Phase_AC_Power_3D.
        /// </summary>
        internal static Bitmap Three_Phase_AC_Power_3D_3S_Facade
		{
			get
			{
                Stream imgStream = Images.ResAssembly.GetManifestResourceStream("Three_Phase_AC_Power_3D_3S_Facade.jpg");

				if (imgStream != null)
					return (Bitmap) Image.FromStream( imgStream );

				return null;
			}
		}

        internal static Bitmap Three_Phase_AC_Power_3D
		{
			get
			{
                Stream imgStream = Images.ResAssembly.GetManifestResourceStream("Three_Phase_AC_Power_3D.jpg");

				if (imgStream != null)
					return (Bitmap) Image.FromStream( imgStream );

				return null;
			}
		}

        internal static Bitmap Three_Phase_AC_Power_4S
		{
			get
			{
                Stream imgStream = Images.ResAssembly.GetManifestResourceStream("Three_Phase_AC_Power_4S.jpg");

				if (imgStream != null)
					return (Bitmap) Image.FromStream( imgStream );

				return null;
			}
		}

        internal static Bitmap Three_Phase_AC_Power_4S_Facade
		{
			get
			{
                Stream imgStream = Images.ResAssembly.GetManifestResourceStream("Three_Phase_AC_Power_4S_Facade.jpg");

				if (imgStream != null)
					return (Bitmap) Image.FromStream( imgStream );

				return null;
			}
		}
        
        /// <summary>
        /// Like every property here, a read loads the resource assembly and decodes anew, so two
        /// reads return two distinct Bitmap objects.
        /// </summary>
        internal static Bitmap Three_Phase_AC_Power_6D
		{
			get
			{
                Stream imgStream = Images.ResAssembly.GetManifestResourceStream("Three_Phase_AC_Power_6D.jpg");

				if (imgStream != null)
					return (Bitmap) Image.FromStream( imgStream );

				return null;
			}
		}

        internal static Bitmap Three_Phase_AC_Power_6D_Facade
		{
			get
			{
                Stream imgStream = Images.ResAssembly.GetManifestResourceStream("Three_Phase_AC_Power_6D_Facade.jpg");

				if (imgStream != null)
					return (Bitmap) Image.FromStream( imgStream );

				return null;
			}
		}

        internal static Bitmap Direct_On_Line_Starter
		{
			get
			{
                Stream imgStream = Images.ResAssembly.GetManifestResourceStream("Direct_On_Line_Starter.jpg");

				if (imgStream != null)
					return (Bitmap) Image.FromStream( imgStream );

				return null;
			}
		}

        internal static Bitmap Direct_On_Line_Starter_Facade
		{
			get
			{
                Stream imgStream = Images.ResAssembly.GetManifestResourceStream("Direct_On_Line_Starter_Facade.jpg");

				if (imgStream != null)
					return (Bitmap) Image.FromStream( imgStream );

				return null;
			}
		}

        internal static Bitmap Soft_Starter
		{
			get
			{
                Stream imgStream = Images.ResAssembly.GetManifestResourceStream("Soft_Starter.jpg");

				if (imgStream != null)
					return (Bitmap) Image.FromStream( imgStream );

				return null;
			}
		}

        internal static Bitmap Soft_Starter_Facade
		{
			get
			{
                // If the data is not a valid image, the exception from Image.FromStream propagates
                // to the caller rather than producing null.
                Stream imgStream = Images.ResAssembly.GetManifestResourceStream("Soft_Starter_Facade.jpg");

				if (imgStream != null)
					return (Bitmap) Image.FromStream( imgStream );

				return null;
			}
		}
	}
}
