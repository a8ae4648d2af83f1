using GALRAVIO.Helpers;

namespace GALRAVIO.ViewModels
{
    /// <summary>
    /// Base of the view models: change notification for bindings.
    /// </summary>
    public abstract class BaseViewModel : NotificationObject
    {
    }
}
