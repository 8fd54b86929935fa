// Stand-in for the Qualelio client's localization: looks a key up in the loaded plug-in's MessageList, then in the framework's.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using Qualelio.Client.Common.Wpf.Entities;

namespace Qualelio.Client.Common.Wpf.Services
{
    public interface ILocalizationService
    {
        string GetText(string key);
        LocalizationScope CreateScope(ResourceManager resourceManager);
    }

    public class LocalizationService : ILocalizationService
    {
        private readonly IReadOnlyList<ResourceManager> _resourceManagerList;

        public LocalizationService(IEnumerable<ResourceManager> resourceManagerList)
        {
            _resourceManagerList = resourceManagerList.Reverse().ToList();
        }

        public string GetText(string key)
        {
            return _resourceManagerList.Select(resourceManager => resourceManager.GetString(key)).FirstOrDefault(text => text != null) ?? key;
        }

        public LocalizationScope CreateScope(ResourceManager resourceManager)
        {
            return new LocalizationScope(resourceManager, this);
        }
    }

    public interface IMsgService
    {
        string CreateMsgConfStd(string actionCode);
        string CreateFormTitle(string actionCode);
    }

    public class MsgService : IMsgService
    {
        private readonly ILocalizationService _localizationService;

        public MsgService(ILocalizationService localizationService)
        {
            _localizationService = localizationService;
        }

        public string CreateMsgConfStd(string actionCode)
        {
            return String.Format(_localizationService.GetText("app.msg.common.action.conf.std"), GetActionName(actionCode));
        }

        public string CreateFormTitle(string actionCode)
        {
            return _localizationService.GetText("app.title.common") + " - " + String.Format(GetActionName(actionCode), _localizationService.GetText("app.label.server.name"));
        }

        private string GetActionName(string actionCode)
        {
            return _localizationService.GetText(UI.Util.BaseActionTextHelper.CreateActionNameTextCode(actionCode));
        }
    }
}

namespace Qualelio.Client.Common.Wpf.Entities
{
    public class LocalizationScope : IDisposable
    {
        private readonly ResourceManager _resourceManager;
        private readonly Services.ILocalizationService _localizationService;

        public LocalizationScope(ResourceManager resourceManager, Services.ILocalizationService localizationService)
        {
            _resourceManager = resourceManager;
            _localizationService = localizationService;
        }

        public string GetText(string key)
        {
            return _resourceManager.GetString(key) ?? _localizationService.GetText(key);
        }

        public void Dispose()
        {
        }
    }
}
