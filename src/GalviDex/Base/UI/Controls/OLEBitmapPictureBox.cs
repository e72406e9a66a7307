using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace GalviDex.Base.UI.Controls
{
    /// <summary>
    /// A picture box for pictures stored in the database: BMP, PNG or JPEG bytes, also with the
    /// OLE object header an Access OLE field puts in front of them.
    /// </summary>
    public class OLEBitmapPictureBox : PictureBox
    {
        private static readonly byte[][] Signatures =
        {
            new byte[] { 0x42, 0x4D },             // BMP
            new byte[] { 0x89, 0x50, 0x4E, 0x47 }, // PNG
            new byte[] { 0xFF, 0xD8, 0xFF }        // JPEG
        };

        /// <summary>Shows the picture in the bytes; null or bytes without a picture clear it.</summary>
        public void SetImage(byte[] bytes)
        {
            Image = null;
            if (bytes == null) return;
            int start = FindPictureStart(bytes);
            if (start < 0) return;
            using (var ms = new MemoryStream(bytes, start, bytes.Length - start))
                Image = new Bitmap(Image.FromStream(ms));
        }

        private static int FindPictureStart(byte[] bytes)
        {
            for (int i = 0; i < bytes.Length; i++)
                foreach (var sig in Signatures)
                {
                    int k = 0;
                    while (k < sig.Length && i + k < bytes.Length && bytes[i + k] == sig[k]) k++;
                    if (k == sig.Length) return i;
                }
            return -1;
        }
    }
}
