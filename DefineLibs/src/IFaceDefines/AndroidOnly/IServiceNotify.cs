/*
 * Declares notification creation from title, text and icon, optionally with a service type.
 */
namespace DefineLibs.IFaceDefines.AndroidOnly;

public interface IServiceNotify
{
    object CreateNotification(string title, string text, int icon, int serviceType);
    object CreateNotification(string title, string text, int icon);
}
