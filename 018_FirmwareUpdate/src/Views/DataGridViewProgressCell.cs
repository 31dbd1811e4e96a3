using FirmwareUpdate.ViewModels;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace FirmwareUpdate.Views
{
    /// <summary>
    /// This is like a progress bar but I couldn't find a data grid view cell that actual works with the data grid view so here it is.
    /// It takes a bit of tweaking sadly because the bound data type is the conditional type of image cell that requires images.
    /// So we pass the Progress cell model but call it an image cell.  WE also will lose our styling IIRC and have to draw out with
    /// emtpy image returns.
    /// </summary>
    public class DataGridViewProgressCell : DataGridViewImageCell
    {
        /// <summary>
        /// Used for when it absolutely has to be calling in the base overrides cause they need an actual image - but we can return 
        /// this instead - its just a blank 1 pixel image
        /// </summary>
        static Image emptyImage;
        static DataGridViewProgressCell()
        {
            emptyImage = new Bitmap(1, 1, PixelFormat.Format32bppArgb);
        }

        /// <summary>
        /// Default constructor sets our view model for progress column to be the bound type
        /// </summary>
        public DataGridViewProgressCell()
        {
            this.ValueType = typeof(ViewModelProgressCell);
        }

        /// <summary>
        /// Avoid carp about our formated value we aren't using is @ bound to an image in a cell type thats conditinal because
        /// of an abstract image overide.  Returns the blank image
        /// </summary>
        /// <param name="value"></param>
        /// <param name="rowIndex"></param>
        /// <param name="cellStyle"></param>
        /// <param name="valueTypeConverter"></param>
        /// <param name="formattedValueTypeConverter"></param>
        /// <param name="context"></param>
        /// <returns></returns>
        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            return emptyImage;
        }

        /// <summary>
        /// Clamps item between llim and ulim
        /// </summary>
        /// <param name="item"></param>
        /// <param name="llim"></param>
        /// <param name="ulim"></param>
        /// <returns></returns>
        private float limitCheck(float llim, float item, float ulim)
        {
            if (item < llim) item = llim;
            else if (item > ulim) item = ulim;
            return item;
        }

        protected override void Paint(Graphics g, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            try
            {
                // just paint a blank cell and then do the rest
                base.Paint(g, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts & ~DataGridViewPaintParts.ContentForeground);


                ViewModelProgressCell progress = value as ViewModelProgressCell;

                if (progress != null)
                {
                    // set the beginning and ending %
                    int beginPercent = progress.StartingPercentage;
                    float beginFloat = progress.IsMarqueeMode ? progress.StartingPercentage / 100f : 0;
                    float endFloat = progress.EndingPercentage / 100f;


                    // swap the beginning and ending amounts if needed 
                    if (beginFloat > endFloat)
                    {
                        float f = beginFloat;
                        beginFloat = endFloat;
                        endFloat = f;
                    }

                    // clamp both values between 0 and 1.
                    endFloat = limitCheck(0, endFloat, 1);
                    beginFloat = limitCheck(0, beginFloat, 1);


                    bool isText = !String.IsNullOrEmpty(progress.FailedText);
                    // check text and draw with either failed text or percentage text
                    Brush defaultColorBrush = isText ? new SolidBrush(Color.Red) : new SolidBrush(cellStyle.ForeColor);
                    Brush selectedColor = new SolidBrush(cellStyle.SelectionForeColor);
                    Brush tBrush = Selected ? selectedColor : defaultColorBrush;

                    if (endFloat > 0)
                    {
                        int originalX = cellBounds.X;
                        int originalWidth = cellBounds.Width;
                        float drawWidth = ((endFloat - beginFloat) * originalWidth);


                        // Draw the Cell brush around the progress color color wile we wipe it in - this works because we use paintparts instead of cellStyle data
                        // to draw ie its still the same cell.
                        using (Brush progressBrush = new SolidBrush(progress.Color))
                            g.FillRectangle(progressBrush, Convert.ToInt32(beginFloat * originalWidth + originalX), cellBounds.Y, Convert.ToInt32(0.5 + drawWidth), cellBounds.Height - 1);

                        if (progress.IsDrawText && !progress.IsMarqueeMode)
                        {
                            g.DrawString(beginPercent.ToString() + "%", cellStyle.Font, tBrush, cellBounds.X + cellBounds.Width / 2 - 5, cellBounds.Y + 2);
                        }
                    }
                    else if (isText || (progress.IsDrawText && !progress.IsMarqueeMode)) // at startup we need to clear
                    {
                        var text = isText ? progress.FailedText : (beginPercent.ToString() + "%");

                        g.DrawString(text, cellStyle.Font, tBrush, cellBounds.X + 6, cellBounds.Y + 2);
                    }

                    defaultColorBrush.Dispose();
                    selectedColor.Dispose();
                }
            }
            catch (Exception)
            {
             }
        }
    }
}
