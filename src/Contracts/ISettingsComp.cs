/*
 * Declares loading and saving Settings, updating one setting chosen by SettingType with an untyped
 * value, and two accessors returning a WURFL manager.
 */
using LiteBlog.Common.Entities;
using LiteBlog.Common.Enums;
using LiteBlog.Components.Enums;
using WURFL;

namespace LiteBlog.Components.Contracts
{
    public interface ISettingsComp
    {
        Settings Load();

        MethodResult Save(Settings settings);

        MethodResult Update(SettingType settingType, object value);

        IWURFLManager LoadWurflManager();

        IWURFLManager GetWurflManager();
    }
}
