/*
 * Shows modal message boxes whose captions and icons come from shared resource strings, and builds
 * the standard access-denied and license-required messages on top of them. The two question
 * helpers return true only when the user presses OK.
 */
using System;
using System.Windows;
using AppResource;
using Common;
using Common.Util;

namespace MyServer.Util
{
    public class PopUpUtil
    {
        public static void Info(string msg)
        {
            MessageBox.Show(msg, SchedulerResource.C_Information, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public static void Error(string msg)
        {
            MessageBox.Show(msg, SchedulerResource.C_Error, MessageBoxButton.OK, MessageBoxImage.Hand);
        }

        public static void Warning(string msg)
        {
            MessageBox.Show(msg, SchedulerResource.C_Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        public static bool OkOrCancel(string msg)
        {
            MessageBoxResult result = MessageBox.Show(msg, SchedulerResource.C_Information, MessageBoxButton.OKCancel, MessageBoxImage.Information);
            return result.Equals(MessageBoxResult.OK);
        }

        public static bool YesOrNo(string msg)
        {
            MessageBoxResult result = MessageBox.Show(msg, SchedulerResource.C_Confirmation, MessageBoxButton.OKCancel, MessageBoxImage.Information);
            return result.Equals(MessageBoxResult.OK);
        }

        public static void AccessDeny(Permission required)
        {
            // The permission label fills the PermissionIsRequired format string and is placed on a
            // second line below the generic access-denied text.
            PopUpUtil.Error(SchedulerResource.ErrMsg_Util_AccessDenied + "\r\n" + string.Format(SchedulerResource.Msg_Pop_PermissionIsRequired, ConstantUtil.getPermissionLabel(required)));
        }

        public static void AccessDeny(string msg, Permission required)
        {
            // Same as the overload above, except that the caller's message replaces the generic
            // access-denied text.
            PopUpUtil.Error(msg + "\r\n " + string.Format(SchedulerResource.Msg_Pop_PermissionIsRequired, ConstantUtil.getPermissionLabel(required)));
        }

        public static void InvalidLicense(MyProduct prod)
        {
            // The short product name fills the license-required format. Cancel just closes the
            // box, while OK passes the trial page address to AppUtil.OpenUrl.
            if (OkOrCancel(string.Format(SchedulerResource.Msg_Pop_LicenseIsRequired, LicenseManager.Instance.ProductToNameShort(prod) ) + "\r\n"
                + SchedulerResource.Msg_Pop_AcquireLicense))
            {
                string url = "http://www.product-site.example/quavovik/trial";
                String errmsg = AppUtil.OpenUrl(url);
                // A non-null return from OpenUrl is treated as error text and shown in a plain
                // message box.
                if (errmsg != null) MessageBox.Show(errmsg);
               
            }
        }

    }
}
