/*
 * Loads a whole update file into memory and parses two consecutive images from it: the FOTA image
 * at offset 0, then the application image at the page-aligned offset the first parse leaves
 * behind.
 */
using System.IO;
using Arendi.DotNETLibrary.Utility;

namespace BriraVo.RSL10.Fota
{
    public class FotaFile
    {
        #region Properties

        public string Filename { get; private set; }

        public FirmwareImage FotaImage { get; }

        public FirmwareImage AppImage { get; }

        #endregion

        #region Constructor

        public FotaFile(string filename)
        {
            Filename = filename;

            var fileData = File.ReadAllBytes(filename);

            uint offset = 0;

            FotaImage = new FirmwareImage();
            // The same offset variable is passed by ref, so the second parse starts where the
            // first one ended.
            FotaImage.Parse(fileData, ref offset);

            AppImage = new FirmwareImage();
            AppImage.Parse(fileData, ref offset);
        }

        #endregion
    }
}
