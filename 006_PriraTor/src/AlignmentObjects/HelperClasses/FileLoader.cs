/*
 * Loads one image by joining a base folder and a file name, each read from the first line of a
 * text file in a fixed folder. If the joined path is empty or no file exists there, a file dialog
 * opened at that folder lets the user pick a JPEG or PNG instead.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Bitmap = System.Drawing.Bitmap;

namespace PriraTor.AlignmentObjects.HelperClasses
{
    internal class FileLoader
    {
        private const string ImagePathStartPath = @"C:\ProgramData\ZALMETO\AOTest\";
        private const string ImagePathStartFileName = "ImagePathStart.txt";
        private const string ImageNameFilePath = "ImageName.txt";


        internal FileLoader()
        { }

        /// <summary>
        /// Returns the first line trimmed, or null when the file is empty, missing or unreadable,
        /// since every exception is swallowed.
        /// </summary>
        private string ReadFirstLineFromFile(string pathToOpen)
        {
            string result = null;
            try
            {
                using (FileStream fs = new FileStream(pathToOpen, FileMode.Open, FileAccess.Read))
                using (StreamReader sr = new StreamReader(fs))
                {
                    result = sr.ReadLine();
                    if (result != null)
                    {
                        result = result.Trim();
                    }
                }
            }
            catch (Exception) { }
            return result;
        }
        public Bitmap LoadImage()
        {
            Bitmap image = null;

            string defaultInitBaseDirectory = ReadFirstLineFromFile(Path.Combine(ImagePathStartPath, ImagePathStartFileName)) ?? string.Empty;
            string imageDefaultName = ReadFirstLineFromFile(Path.Combine(ImagePathStartPath, ImageNameFilePath)) ?? string.Empty;
            string imagePath = Path.Combine(defaultInitBaseDirectory, imageDefaultName);

            // Path.Combine of two empty strings gives an empty path, so missing settings also lead
            // to the dialog.
            if (string.IsNullOrWhiteSpace(imagePath) || !File.Exists(imagePath))
            {
                OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = "JPEG (*.jpg)|*.jpg|PNG (*.png)|*.png";
                ofd.InitialDirectory = defaultInitBaseDirectory;
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    imagePath = ofd.FileName;
                }
            }

            // A cancelled dialog leaves the path naming the missing file, so null is returned. The
            // Bitmap belongs to the caller and keeps the file locked until it is disposed.
            if (!string.IsNullOrEmpty(imagePath) && File.Exists(imagePath))
            {
                image = new Bitmap(imagePath);
            }

            return image;
        }
    }
}
