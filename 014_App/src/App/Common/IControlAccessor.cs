/*
 * Contract for a container of BaseUserControl instances. Implementations can look a control up by
 * name, test for one by name or by reference, match a control against a name, add a control and
 * set the container's text.
 */
namespace App.Common
{
    public interface IControlAccessor
    {
        void SetText(System.String text);
        System.Boolean ContainsControl(System.String userControl);
        global::App.Common.BaseUserControl FindControl(System.String name);
        System.Boolean ContainsUserControl(global::App.Common.BaseUserControl userControl);
        System.Boolean MatchControl(global::App.Common.BaseUserControl control, System.String name);
        System.Boolean IsNamedControl(global::App.Common.BaseUserControl control, System.String name);
        System.Boolean ExistsControl(System.String name);
        void AddControl(global::App.Common.BaseUserControl userControl);
    }
}
