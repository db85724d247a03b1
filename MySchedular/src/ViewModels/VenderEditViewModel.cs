/*
 * Edits a vender configuration: its invoice font, border and watermark sizes and its logo.
 * LoadData must run before Cfg is assigned, since Cfg's setter walks the option lists to select
 * the stored sizes and then queues loading of the logo into a temp file behind SelectedLogoPath.
 * Each selection setter writes its Id back into Cfg, which keeps Cfg and the combo boxes in step.
 * SaveData uploads or deletes the logo, fills empty size fields from the selections, merges Cfg
 * through EventDispatcher and sets IsSaved. ViewInvoiceSample previews an invoice with the
 * current, unsaved settings.
 */
using System.ComponentModel.Composition;
using AppEvent.Event;
using AppEvent.Result;
using Common;
using Caliburn.Micro;
using Dto;
using MySchedular.Other;
using MySchedular.Util;
using AppEventHandler.Util;
using MySchedular.Views;
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Common.Util;
using AppResource;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace MySchedular.ViewModels
{
    [Export(typeof(VenderEditViewModel))]
    public class VenderEditViewModel : ManagedViewModel<VenderEditView>
    {

        private string _displayName = "";

        /// <summary>
        /// Computed from isCreating and Cfg, and empty until Cfg is set. When editing, IsMaster is
        /// checked before IsCoop; when creating, only IsCoop matters.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                if (Cfg == null)
                {
                    return "";
                }

                if (isCreating)
                {
                    if (Cfg.IsCoop)
                    {
                        return "新建合作单位";
                    }
                    else
                    {
                        return SchedulerResource.Msg_Add_Vender;
                    }
                } else
                {
                    if (Cfg.IsMaster)
                    {
                        return "编辑总店信息";
                    }
                    if (Cfg.IsCoop)
                    {
                        return "编辑合作单位";
                    } else
                    {
                        return SchedulerResource.Msg_Edit_Vender;
                    }
                }
            }
            set { _displayName = value; }
        }

        public VenderEditViewModel()
        {
        }

        protected override void RefreshView()
        {
        }

        /// <summary>
        /// In the shown code this only selects the window title.
        /// </summary>
        public bool isCreating { get; set; }

        private bool _isSaved = false;
        /// <summary>
        /// Becomes true at the end of SaveData, for the caller to read after the window closes.
        /// </summary>
        public bool IsSaved
        {
            get { return _isSaved; }
        }

        private VenderCfgDto _cfg;
        public VenderCfgDto Cfg
        {
            get { return _cfg; }
            set
            {
                _cfg = value;
                this.NotifyOfPropertyChange(() => this.Cfg);
               
                // If no option matches the stored value, the default that LoadData selected stays
                // and Cfg keeps its own value. An empty value is later filled from that default by
                // SaveData, so a missing header size saves as 12.
                foreach(ComboBoxListItem boxItem in HeaderFontSizeOptions)
                {
                    if (boxItem.Id.Equals(Cfg.InvoiceHeaderFontSize))
                    {
                        this.SelectedHeaderFontSizeOption = boxItem;
                        break;
                    }
                }

                foreach (ComboBoxListItem boxItem in ContentFontSizeOptions)
                {
                    if (boxItem.Id.Equals(Cfg.InvoiceContentFontSize))
                    {
                        this.SelectedContentFontSizeOption = boxItem;
                        break;
                    }
                }

                foreach (ComboBoxListItem boxItem in BorderSizes)
                {
                    if (boxItem.Id.Equals(Cfg.InvoiceBorderSize))
                    {
                        this.SelectedBorderSize = boxItem;
                        break;
                    }
                }

                foreach (ComboBoxListItem boxItem in WaterMarkFontSizes)
                {
                    if (boxItem.Id.Equals(Cfg.InvoiceWaterMarkFontSize))
                    {
                        this.SelectedWaterMarkFontSize = boxItem;
                        break;
                    }
                }

                // The task body calls straight back into the UI thread through Dispatcher.Invoke.
                // The fetch and the temp-file write therefore run on the UI thread, but only after
                // the setter has returned.
                new Task(() =>
                {
                    Application.Current.Dispatcher.Invoke((Action)delegate
                    {
                        try
                        {
                            // The fetch runs even with an empty LogoId, but then its result is
                            // ignored and SelectedLogoPath becomes null. Any exception sets
                            // _logoLoadFailed so that SaveData does not take the empty path as a
                            // removal.
                            FileEventResult result = (FileEventResult)(
                                new EventDispatcher().Dispatch(new FileEvent(FileEvent.GetById)
                                {
                                    FileId = Cfg.LogoId
                                }, null));
                            SelectedLogoPath = String.IsNullOrEmpty(Cfg.LogoId) ? null : convertFileToTemp(result.FileDto, result.BodyData);
                            _logoLoadFailed = false;
                        }
                        catch (Exception exp)
                        {
                            _logoLoadFailed = true;
                            PopUpUtil.Info(exp.Message);
                        }
                    });
                }).Start();
            }
        }

        /// <summary>
        /// Set when the logo fetch throws, and cleared by a successful load or by ClearLogo, so
        /// only an explicit clear deletes a stored logo that failed to load.
        /// </summary>
        private bool _logoLoadFailed = false;

        private string _selectedLogoPath;
        public string SelectedLogoPath
        {
            get { return _selectedLogoPath; }
            set
            {
                _selectedLogoPath = value;
                this.NotifyOfPropertyChange(() => this.SelectedLogoPath);
                // SelectedLogo is raised too, so the preview is rebuilt from the new path.
                this.NotifyOfPropertyChange(() => this.SelectedLogo);
            }
        }

        /// <summary>
        /// An empty path deletes the stored logo, unless it failed to load. A chosen path is
        /// uploaded as a new file, the old one is deleted, and LogoId is repointed. An unchanged
        /// logo is uploaded again too, from its temp copy.
        /// </summary>
        public void SaveData()
        {
            WaitCursor.Show();
            if (String.IsNullOrEmpty(SelectedLogoPath) && !_logoLoadFailed)
            {
                new EventDispatcher().Dispatch(new FileEvent(FileEvent.DeleteById)
                {
                    FileId = Cfg.LogoId
                }, null);
                Cfg.LogoId = null;
            }
            else if (!String.IsNullOrEmpty(SelectedLogoPath))
            {
                MyFileDto myFile = new MyFileDto();
                // For logo.png this gives FileName logo and FileExt .png; the Remove below trims
                // the extension to png.
                myFile.FileName = Path.GetFileNameWithoutExtension(SelectedLogoPath);
                myFile.CreatedAt = DateTime.Now;
                myFile.FileExt = Path.GetExtension(SelectedLogoPath);
                myFile.ClientId = Cfg.Id;
                if (!String.IsNullOrEmpty(myFile.FileExt))
                {
                    // Path.GetExtension returns the extension with its leading dot, which is
                    // stripped here.
                    myFile.FileExt = myFile.FileExt.Remove(0, 1);
                }

                try
                {
                    //Save file.
                    new EventDispatcher().Dispatch(new FileEvent(FileEvent.CreateFile)
                    {
                        MyFile = myFile,
                        FileBody = File.ReadAllBytes(SelectedLogoPath)
                    }, null);

                    //Remove original logo.
                    if (!String.IsNullOrEmpty(Cfg.LogoId))
                    {
                        new EventDispatcher().Dispatch(new FileEvent(FileEvent.DeleteById)
                        {
                            FileId = Cfg.LogoId
                        }, null);
                    }
                    Cfg.LogoId = myFile.Id;
                }
                catch (Exception exp)
                {
                    // The error is only shown. Saving of the rest of Cfg continues, and LogoId
                    // stays unchanged if the exception came before the reassignment.
                    PopUpUtil.Info(exp.Message);
                }
            }

            // Fills only empty fields, using the selections that LoadData defaults to 12, 12, 0
            // and 60 when Cfg matched none.
            if(String.IsNullOrEmpty(Cfg.InvoiceHeaderFontSize))
            {
                Cfg.InvoiceHeaderFontSize = SelectedHeaderFontSizeOption.Id;
            }

            if (String.IsNullOrEmpty(Cfg.InvoiceContentFontSize))
            {
                Cfg.InvoiceContentFontSize = SelectedContentFontSizeOption.Id;
            }

            if (String.IsNullOrEmpty(Cfg.InvoiceBorderSize))
            {
                Cfg.InvoiceBorderSize = SelectedBorderSize.Id;
            }

            if (String.IsNullOrEmpty(Cfg.InvoiceWaterMarkFontSize))
            {
                Cfg.InvoiceWaterMarkFontSize = SelectedWaterMarkFontSize.Id;
            }

            WaitCursor.Show();
            // IsSaved is set once this merge returns without throwing.
            new EventDispatcher().Dispatch(
                new VenderCfgEvent(VenderCfgEvent.MergeItem)
                {
                    Item = Cfg
                }, null
                );

            _isSaved = true;
            PopUpUtil.Info(SchedulerResource.Msg_C_SettingIsSaved);
        }

        /// <summary>
        /// Must run before Cfg is assigned, since Cfg's setter iterates these lists. The selections
        /// are set while Cfg is still null, so they do not touch it.
        /// </summary>
        public void LoadData()
        {
            WaitCursor.Show();
            List<ComboBoxListItem> fontSizes = new List<ComboBoxListItem>();
            fontSizes.Add(new ComboBoxListItem() { Id = "8", Display = "8" });
            fontSizes.Add(new ComboBoxListItem() { Id = "9", Display = "9" });
            fontSizes.Add(new ComboBoxListItem() { Id = "10", Display = "10" });
            fontSizes.Add(new ComboBoxListItem() { Id = "11", Display = "11" });
            fontSizes.Add(new ComboBoxListItem() { Id = "12", Display = "12" });
            fontSizes.Add(new ComboBoxListItem() { Id = "14", Display = "14" });
            fontSizes.Add(new ComboBoxListItem() { Id = "18", Display = "18" });

            this.HeaderFontSizeOptions = fontSizes;
            // Header and content share the same list instance.
            this.ContentFontSizeOptions = fontSizes;
            // Index 4 is the option 12.
            SelectedHeaderFontSizeOption = fontSizes[4];
            SelectedContentFontSizeOption = fontSizes[4];

            List<ComboBoxListItem> borderSizes = new List<ComboBoxListItem>();
            borderSizes.Add(new ComboBoxListItem() { Id = "0", Display = "0" });
            borderSizes.Add(new ComboBoxListItem() { Id = "0.5", Display = "0.5" });
            borderSizes.Add(new ComboBoxListItem() { Id = "1", Display = "1" });
            borderSizes.Add(new ComboBoxListItem() { Id = "2", Display = "2" });
            BorderSizes = borderSizes;
            SelectedBorderSize = borderSizes[0];

            List<ComboBoxListItem> waterMarkFontSizes = new List<ComboBoxListItem>();
            waterMarkFontSizes.Add(new ComboBoxListItem() { Id = "60", Display = "60" });
            waterMarkFontSizes.Add(new ComboBoxListItem() { Id = "80", Display = "80" });
            waterMarkFontSizes.Add(new ComboBoxListItem() { Id = "100", Display = "100" });
            waterMarkFontSizes.Add(new ComboBoxListItem() { Id = "120", Display = "120" });
            waterMarkFontSizes.Add(new ComboBoxListItem() { Id = "140", Display = "140" });
            waterMarkFontSizes.Add(new ComboBoxListItem() { Id = "160", Display = "160" });
            WaterMarkFontSizes = waterMarkFontSizes;
            SelectedWaterMarkFontSize = waterMarkFontSizes[0];
        }

        private byte[] bodyData;
        /// <summary>
        /// Re-reads and re-encodes the file on every read. ImgUtil converts it to JPEG bytes kept
        /// in bodyData. OnLoad decodes the image fully during EndInit, so the MemoryStream can be
        /// disposed when the using block ends. Freeze makes the image read-only and usable across
        /// threads.
        /// </summary>
        public ImageSource SelectedLogo
        {
            get {
                WaitCursor.Show();
                if (String.IsNullOrEmpty(SelectedLogoPath))
                {
                    return null;
                }

                // FileMode.Open throws when the file at the path no longer exists.
                using (Stream fileStream = File.Open(SelectedLogoPath, System.IO.FileMode.Open))
                {
                    bodyData = ImgUtil.bitmapImageToJpg(ImgUtil.StreamToImg(fileStream));
                }

                if (bodyData == null)
                {
                    return null;
                }

                using (System.IO.MemoryStream st = new System.IO.MemoryStream(bodyData))
                {
                    var bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.StreamSource = st;
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.EndInit();
                    bitmapImage.Freeze();

                    return bitmapImage;
                }
            }
        }

        /// <summary>
        /// Cancelling the dialog leaves the path unchanged. A chosen file only changes the path and
        /// the preview; it is uploaded when SaveData runs.
        /// </summary>
        public void ChooseLogo()
        {
            WaitCursor.Show();
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Title = SchedulerResource.Msg_Vender_SeleJpgFile+"...";
            fileDialog.Multiselect = false;
            fileDialog.Filter = @"Image Files(*.jpg; *.jpeg; *.gif; *.bmp; *.png)|*.jpg; *.jpeg; *.gif; *.bmp; *.png";

            if (fileDialog.ShowDialog() == true)
            {
                SelectedLogoPath = fileDialog.FileName;
            }
        }

        public void ClearLogo()
        {
            // Resets the failure flag so the next SaveData deletes the stored logo.
            _logoLoadFailed = false;
            SelectedLogoPath = null;
        }

        public void ViewInvoiceSample()
        {
            WaitCursor.Show();
            // These are the same fills SaveData does, and they write into Cfg itself, because
            // venderCfgDto below is the same reference. A preview therefore changes Cfg in memory
            // without saving it.
            if (String.IsNullOrEmpty(Cfg.InvoiceHeaderFontSize))
            {
                Cfg.InvoiceHeaderFontSize = SelectedHeaderFontSizeOption.Id;
            }

            if (String.IsNullOrEmpty(Cfg.InvoiceContentFontSize))
            {
                Cfg.InvoiceContentFontSize = SelectedContentFontSizeOption.Id;
            }

            if (String.IsNullOrEmpty(Cfg.InvoiceBorderSize))
            {
                Cfg.InvoiceBorderSize = SelectedBorderSize.Id;
            }

            if (String.IsNullOrEmpty(Cfg.InvoiceWaterMarkFontSize))
            {
                Cfg.InvoiceWaterMarkFontSize = SelectedWaterMarkFontSize.Id;
            }

            VenderCfgDto venderCfgDto = Cfg;

            InvoiceDto sampleInvoice = InvoiceUtil.getSampleInvoice();
            InvoiceUtil.OpenSampleInvoice(venderCfgDto, sampleInvoice, SelectedLogoPath);
        }

        private string convertFileToTemp(MyFileDto file, byte[] data)
        {
            // The name is a random name plus the stored extension, for example abcdefgh.ijk.png;
            // the file is not deleted here.
            String tempFileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + "." + file.FileExt);
            using (FileStream fm = new FileStream(tempFileName, FileMode.Create, FileAccess.Write))
            {
                fm.Write(data, 0, data.Length);
                fm.Close();
            }
            return tempFileName;
        }

        private IList<ComboBoxListItem> _headerFontSizeOptions;
        public IList<ComboBoxListItem> HeaderFontSizeOptions
        {
            get { return _headerFontSizeOptions; }
            set
            {
                _headerFontSizeOptions = value;
                NotifyOfPropertyChange(() => this.HeaderFontSizeOptions);
            }
        }

        private ComboBoxListItem _selectedHeaderFontSizeOption;
        public ComboBoxListItem SelectedHeaderFontSizeOption
        {
            get { return _selectedHeaderFontSizeOption; }
            set
            {
                // Once Cfg is set, a null value throws when the setter reads its Id.
                _selectedHeaderFontSizeOption = value;
                NotifyOfPropertyChange(() => this.SelectedHeaderFontSizeOption);
                if (Cfg != null)
                {
                    Cfg.InvoiceHeaderFontSize = _selectedHeaderFontSizeOption.Id;
                }
            }
        }

        private IList<ComboBoxListItem> _contentFontSizeOptions;
        public IList<ComboBoxListItem> ContentFontSizeOptions
        {
            get { return _contentFontSizeOptions; }
            set
            {
                _contentFontSizeOptions = value;
                NotifyOfPropertyChange(() => this.ContentFontSizeOptions);
            }
        }

        private ComboBoxListItem _selectedContentFontSizeOption;
        public ComboBoxListItem SelectedContentFontSizeOption
        {
            get { return _selectedContentFontSizeOption; }
            set
            {
                _selectedContentFontSizeOption = value;
                NotifyOfPropertyChange(() => this.SelectedContentFontSizeOption);
                if (Cfg != null)
                {
                    Cfg.InvoiceContentFontSize = _selectedContentFontSizeOption.Id;
                }
            }
        }

        private IList<ComboBoxListItem> _borderSizes;
        public IList<ComboBoxListItem> BorderSizes
        {
            get { return _borderSizes; }
            set
            {
                _borderSizes = value;
                NotifyOfPropertyChange(() => this.BorderSizes);
            }
        }

        private ComboBoxListItem _selectedBorderSize;
        public ComboBoxListItem SelectedBorderSize
        {
            get { return _selectedBorderSize; }
            set
            {
                _selectedBorderSize = value;
                NotifyOfPropertyChange(() => this.SelectedBorderSize);
                if (Cfg != null)
                {
                    Cfg.InvoiceBorderSize = _selectedBorderSize.Id;
                }
            }
        }

        private IList<ComboBoxListItem> _waterMarkFontSizes;
        public IList<ComboBoxListItem> WaterMarkFontSizes
        {
            get { return _waterMarkFontSizes; }
            set
            {
                _waterMarkFontSizes = value;
                NotifyOfPropertyChange(() => this.WaterMarkFontSizes);
            }
        }

        private ComboBoxListItem _selectedWaterMarkFontSize;
        public ComboBoxListItem SelectedWaterMarkFontSize
        {
            get { return _selectedWaterMarkFontSize; }
            set
            {
                _selectedWaterMarkFontSize = value;
                NotifyOfPropertyChange(() => this.SelectedWaterMarkFontSize);
                if (Cfg != null)
                {
                    Cfg.InvoiceWaterMarkFontSize = _selectedWaterMarkFontSize.Id;
                }
            }
        }

        public void PreviewKeyUp(KeyEventArgs e)
        {
            // Closes without saving; IsSaved keeps its current value.
            if (e.Key.Equals(Key.Escape))
            {
                TryClose();
            }
        }
    }
}
