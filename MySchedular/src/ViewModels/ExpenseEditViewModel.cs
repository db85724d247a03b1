/*
 * Backs a dialog that creates or edits one expense, holding a single ExpenseDto and, optionally, a
 * receipt file chosen from disk. The Amount text box and the location picker write straight into
 * Item. Any parse error in the amount is ignored. LoadData must run before Item is assigned,
 * because the Item setter looks up the vender in the loaded list. DoSave sends the item, the
 * receipt metadata and the raw receipt bytes in one Merge event. When the chosen file has an image
 * extension, it is also decoded into a frozen bitmap that the view can zoom and scroll.
 */
using AppResource;
using Common.Util;
using MySchedular.Com;
using MySchedular.Util;
using MySchedular.Views;
using RemoteAppEvent.Event;
using RemoteAppEvent.Result;
using RemoteDto;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace MySchedular.ViewModels
{
    [Export(typeof(ExpenseEditViewModel))]
    public class ExpenseEditViewModel : ManagedViewModel<ExpenseEditView>
    {
        /// <summary>
        /// Becomes true only after the Merge event reports success, just before the dialog closes.
        /// </summary>
        public bool Saved = false;
        public bool IsCreating = false;

        private string _displayName = SchedulerResource.Msg_Add_Payout;
        public override string DisplayName { get { return _displayName; } set { _displayName = value; } }

        protected override void RefreshView()
        {
        }

        private ExpenseDto _item;
        /// <summary>
        /// Assigning an item refreshes the amount text and selects the matching location. It reads
        /// _locations, so LoadData has to have been called first.
        /// </summary>
        public ExpenseDto Item
        {
            get { return _item; }
            set
            {
                _item = value;
                NotifyOfPropertyChange(() => Item);
                // Going through the Amount setter also writes the amount back into the item,
                // normalised by AppUtil.decimalToCurrency.
                Amount = _item.Amount.ToString();
                if (!string.IsNullOrEmpty(_item.VenderId))
                {
                    // If no location matches the item's VenderId, the current selection is left as
                    // it is.
                    var vender = _locations.Where(l => l.Id.Equals(_item.VenderId));
                    if (vender.Count() > 0)
                    {
                        SelectedLocation = vender.First();
                    }
                }
            }
        }

        private string _amount;
        /// <summary>
        /// Keeps the raw text for the view and pushes a parsed decimal into Item. Text that
        /// Convert.ToDecimal rejects, such as "abc", is swallowed, so Item.Amount keeps its
        /// previous value.
        /// </summary>
        public string Amount
        {
            get { return _amount; }
            set
            {
                _amount = value;
                NotifyOfPropertyChange(() => Amount);
                if (_item != null)
                {
                    if (value == null)
                    {
                        _item.Amount = 0;
                    }
                    try
                    {
                        _item.Amount = AppUtil.decimalToCurrency(Convert.ToDecimal(value));
                    }
                    catch { }
                }
            }
        }

        private List<ComboBoxListItem> _locations  ;
        public List<ComboBoxListItem> Locations
        {
            get { return _locations; }
            set { _locations = value; NotifyOfPropertyChange(() => Locations); }
        }
        public ComboBoxListItem _selectedLocation;
        /// <summary>
        /// Copies the chosen location's Id into Item.VenderId, so the selection and the item stay
        /// in sync.
        /// </summary>
        public ComboBoxListItem SelectedLocation
        {
            get { return _selectedLocation; }
            set { 
                _selectedLocation = value;
                if (_item != null)
                {
                    _item.VenderId = _selectedLocation.Id;                    
                }
                NotifyOfPropertyChange(() => SelectedLocation);
            }
        }

        /// <summary>
        /// Builds a list with exactly one entry, the current vender from AppContext, and selects
        /// it. The picker therefore never offers another branch.
        /// </summary>
        public void LoadData()
        {
            var list = new List<ComboBoxListItem>();
            list.Add(new ComboBoxListItem(){
                Id = AppContext.Instance.Vender.Id,
                Display = AppContext.Instance.Vender.Name
            });
            Locations = list;
            SelectedLocation = list[0];
        }

        /// <summary>
        /// Normalises the amount and falls back to the selected location when the item has no
        /// vender. It then dispatches a Merge event. On failure the error is shown and the dialog
        /// stays open for another attempt. On success it closes.
        /// </summary>
        public void DoSave()
        {
            WaitCursor.Show();
            Item.Amount = AppUtil.decimalToCurrency(Item.Amount);
            if (string.IsNullOrEmpty(Item.VenderId))
            {
                Item.VenderId = SelectedLocation.Id;
            }
            // Receipt is null and no bytes are attached when BrowseFile was never used.
            ExpenseEvent ce = new ExpenseEvent(ExpenseEvent.Merge) { Item=Item, Receipt=SelectedFile, ReceiptBody=receiptBodyData };
            var evts = new EventDispatcher();
            IEventResult evtRs = (IEventResult)evts.Dispatch(ce);

            if (!evtRs.Success)
            {
                PopUpUtil.Error(evtRs.Msg);
                return;
            }
            PopUpUtil.Info(SchedulerResource.Msg_C_Saved);
            Saved = true;
            TryClose();
        }

        public void DoCancel()
        {
            TryClose();
        }

        /// <summary>
        /// Escape cancels and Return saves. The two checks are independent, but one key event can
        /// match only one of them.
        /// </summary>
        public void PreviewKeyUp(System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                DoCancel();
            }
            if (e.Key.Equals(Key.Return))
            {
                DoSave();
            }
        }

        private MyFileDto _selectedFile;
        public MyFileDto SelectedFile
        {
            get { return _selectedFile; }
            set
            {
                _selectedFile = value;
                NotifyOfPropertyChange(() => SelectedFile);
            }
        }

        /// <summary>
        /// Full contents of the chosen receipt file, read eagerly so DoSave can send them and the
        /// preview can decode them.
        /// </summary>
        private byte[] receiptBodyData;

        /// <summary>
        /// Lets the user pick one file, reads it fully into memory and builds its MyFileDto. If the
        /// extension is an image type, it also decodes a preview. Cancelling the dialog leaves the
        /// previous file and preview untouched.
        /// </summary>
        public void BrowseFile()
        {
            WaitCursor.Show();
            var ofd = new Microsoft.Win32.OpenFileDialog
            {
                Title = SchedulerResource.Msg_App_ImportFileTitle + "...",
                Multiselect = false
            };

            if (ofd.ShowDialog() == true)
            {
                WaitCursor.Show();
                string[] filenames = ofd.FileNames;
                var safeNames = ofd.SafeFileNames;

                if (filenames.Length == 0)
                {
                    return;
                }
                this.receiptBodyData = File.ReadAllBytes(filenames[0]);
                var tmp = new MyFileDto();
                // For "C:\r\receipt.png" this gives FileName "receipt". Path.GetExtension gives
                // ".png", which the next step trims to "png".
                tmp.FileName = Path.GetFileNameWithoutExtension(filenames[0]);
                tmp.CreatedAt = DateTime.Now;
                tmp.FileExt = Path.GetExtension(filenames[0]);
                if (!string.IsNullOrEmpty(tmp.FileExt) && tmp.FileExt[0] == '.')
                {
                    tmp.FileExt = tmp.FileExt.Substring(1);
                }
                tmp.OwnerId = CurrentUser.Id;
                tmp.FileSize = this.receiptBodyData.Length;
                SelectedFile = tmp;
                filePath = filenames[0];
                
                // isPreviewSupported reads SelectedFile, so the file must be assigned before this
                // check.
                if (isPreviewSupported)
                {
                    using (MemoryStream ms = new MemoryStream(receiptBodyData))
                    {

                        BitmapImage bi = new BitmapImage();
                        // BitmapImage.StreamSource must be set in a BeginInit/EndInit block
                        bi.BeginInit();
                        bi.StreamSource = ms;
                        // OnLoad decodes the whole image during EndInit, so the MemoryStream can
                        // be disposed at the end of the using block.
                        bi.CacheOption = BitmapCacheOption.OnLoad;
                        bi.EndInit();
                        // Freezing makes the bitmap read-only and usable from threads other than
                        // the one that created it.
                        bi.Freeze();
                        IsImgLoaded = true;
                        _selectedImg = bi;
                    }
                    // SelectedImg and ShowPreview are computed properties, so they need explicit
                    // change notifications.
                    NotifyOfPropertyChange(() => SelectedImg);
                    NotifyOfPropertyChange(() => ShowPreview);
                }
            }
        }

        string _filePath;
        public string filePath
        {
            get { return _filePath; }
            set { _filePath = value; NotifyOfPropertyChange(() => filePath); }
        }

        double _scaleX = 1;
        public double ScaleX
        {
            get { return _scaleX; }
            set { _scaleX = value; NotifyOfPropertyChange(() => ScaleX); }
        }

        double _scaleY = 1;
        public double ScaleY
        {
            get { return _scaleY; }
            set { _scaleY = value; NotifyOfPropertyChange(() => ScaleY); }
        }

        /// <summary>
        /// Shrinks both scales by 0.05 per call. The bound is checked before the step, so the last
        /// step can land just below 0.25. It does nothing when no file is loaded.
        /// </summary>
        public void ZoomIn()
        {
            if (SelectedFile == null)
            {
                return;
            }
            if (ScaleX > 0.25)
            {
                ScaleX -= 0.05;
            }
            if (ScaleY > 0.25)
            {
                ScaleY -= 0.05;
            }
        }

        /// <summary>
        /// Grows both scales by 0.05 per call while they are below 2, so the final value can
        /// slightly exceed 2.
        /// </summary>
        public void ZoomOut()
        {
            if (SelectedFile == null)
            {
                return;
            }
            if (ScaleX < 2)
            {
                ScaleX += 0.05;
            }
            if (ScaleY < 2)
            {
                ScaleY += 0.05;
            }
        }

        /// <summary>
        /// Matched as a substring, not a list. For example, "tif" counts as supported because it
        /// occurs inside "TIFF".
        /// </summary>
        private string imageFormat = "JPG,JPEG,PNG,BMP,GIF,TIFF,ICO";
        /// <summary>
        /// Returns the names of the Visibility values, depending on whether the current file can be
        /// previewed.
        /// </summary>
        public string ShowPreview
        {
            get
            {
                if (!isPreviewSupported)
                    return "Hidden";
                else
                    return "Visible";
            }
        }

        /// <summary>
        /// True only when a file with a non-empty extension is selected and its upper-cased
        /// extension occurs in imageFormat.
        /// </summary>
        public bool isPreviewSupported
        {
            get
            {
                if (SelectedFile == null)
                {
                    return false;
                }
                if (string.IsNullOrEmpty(SelectedFile.FileExt))
                {
                    return false;
                }
                if (imageFormat.IndexOf(SelectedFile.FileExt.ToUpper()) < 0)
                    return false;
                return true;
            }
        }

        bool _isImgLoaded;
        public bool IsImgLoaded
        {
            get { return _isImgLoaded; }
            set { _isImgLoaded = value; NotifyOfPropertyChange(() => IsImgLoaded); }
        }

        /// <summary>
        /// Returns null for non-image files, even if an earlier image is still held in
        /// _selectedImg.
        /// </summary>
        BitmapImage _selectedImg;
        public System.Windows.Media.ImageSource SelectedImg
        {
            get
            {
                if (!isPreviewSupported)
                    return null;
                return _selectedImg;
            }
        }

        /// <summary>
        /// With left Ctrl held, wheel up (positive Delta) calls ZoomOut and wheel down calls
        /// ZoomIn. Otherwise the wheel scrolls the image viewer.
        /// </summary>
        public void OnImgPreviewMouseWheel(System.Windows.Input.MouseWheelEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftCtrl))
            {
                if (e.Delta > 0)
                    ZoomOut();
                if (e.Delta < 0)
                    ZoomIn();
            }
            else
            {
                ScrollViewer scroll = ThisView.ImgViewer;
                // One wheel notch of Delta 120 moves the offset up by 120. Marking the event
                // handled stops it from reaching outer controls.
                scroll.ScrollToVerticalOffset(scroll.VerticalOffset - e.Delta);
                e.Handled = true;
            }
        }

    }
}
