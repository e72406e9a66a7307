/*
 * Models an external program chosen by a number. FindFile looks in the application root directory
 * for WTE<Nr> with the suffixes .exe, .mde and .mdb, in that order, and stores the first file that
 * exists in FullFilePath. Run launches that path and passes ToolOrPartEntityName as an /entity:
 * argument, so FindFile must be called before Run. FindPicture loads the image bytes into Bitmap,
 * either from an embedded image or from a WTE<Nr> picture file.
 */
#region Using Directives

using System.IO;
using GalviDex.Base;
using static GalviDex.resdata.img;

#endregion

namespace GalviDex.Platform
{
  /// <summary>
  ///   Represents an external expert application.
  /// </summary>
  public class Expert
  {
    public int Nr;
    public string FullFilePath;
    public byte[] Bitmap;

    /// <summary>
    /// Sent to the launched program as "/entity:&lt;name&gt;".
    /// </summary>
    public string ToolOrPartEntityName;

    #region Constructors

    private Expert()
    {
    }

    public Expert(int activeNr, string entity)
    {
      Nr = activeNr;
      ToolOrPartEntityName = entity;
    }

    #endregion

    #region Public Methods

    /// <summary>
    ///   execute expert
    /// </summary>
    /// <remarks>
    ///   called from ExpertSelectForm
    /// </remarks>
    public void Run()
    {
      if (FullFilePath != "")
      {
        new WTExpertAppLauncher(FullFilePath, "WTExperts.NET").LaunchWTApp(string.Format("/entity:{0}", ToolOrPartEntityName), "", "");
      }
    }

    public bool FindFile()
    {
      string[] suffixes = {".exe", ".mde", ".mdb"};

      foreach (string s in suffixes)
      {
        // For Nr 3 this checks WTE3.exe, then WTE3.mde, then WTE3.mdb, and the first file that
        // exists wins.
        string filepath = Path.Combine(WTIO.WTApplicationRootDirectory, string.Format("WTE{0}{1}", Nr, s));
        if (File.Exists(filepath))
        {
          FullFilePath = filepath;
          return true;
        }
      }
      // Cleared to an empty string so that Run skips the launch.
      FullFilePath = "";
      return false;
    }

    public void FindPicture()
    {
      // Expert 0 has no file on disk and uses the embedded WTE0 image, saved as BMP bytes.
      if (Nr == 0)
      {
        using (var m = new MemoryStream())
        {
          WTE0.Save(m, System.Drawing.Imaging.ImageFormat.Bmp);
          Bitmap = m.ToArray();
        }
      }
      else
      {
        string[] suffixes = {".bmp", ".png", ".jpg"};

        foreach (string s in suffixes)
        {
          string picpath = Path.Combine(WTIO.WTApplicationRootDirectory, string.Format("WTE{0}{1}", Nr, s));
          if (File.Exists(picpath))
          {
            // If no .bmp, .png or .jpg file matches, Bitmap keeps the value it had before.
            Bitmap = File.ReadAllBytes(picpath);
            return;
          }
        }
      }
    }

    #endregion
  }
}
