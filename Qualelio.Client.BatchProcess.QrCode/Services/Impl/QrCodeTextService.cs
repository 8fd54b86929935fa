/*
 * Builds the text that goes into the QR code: the configured QR page path, then "?", then query
 * parameters selected by the configured parameter list. Each Add method appends "key=value&" only
 * if its key is in that list. The output order is always Rev, Url, Id, mobile, whatever the list
 * order. The trailing '&' is trimmed at the end.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.QrCode.Services.Impl
{
    internal class QrCodeTextService : IQrCodeTextService
    {
        #region Fields

        private const string Template = "{0}={1}";
        private const string ParamTemplate = "{0}={1}&";

        private const string ParamRevision = "Rev";
        private const string ParamUrl = "Url";
        private const string ParamId = "Id";

        private const string ParamMobile = "mobile";

        private readonly ICfgService _cfgService;

        #endregion

        #region C-tor

        public QrCodeTextService(ICfgService cfgService)
        {
            _cfgService = cfgService;
        }

        #endregion

        #region Public

        public string CreateQrCodeText(ILibraryItem item)
        {
            CheckHelper.CheckNull(item, "item");

            var result = new StringBuilder(_cfgService.GetQrCodePagePath());

            result.Append("?");
            AddParamList(item, result);
            return result.ToString().TrimEnd(new[] {'&'});
        }

        #endregion

        #region Private

        private void AddParamList(ILibraryItem item, StringBuilder url)
        {
            CheckHelper.CheckNull(item, "item");
            CheckHelper.CheckNull(url, "url");

            var parameterList = _cfgService.GetQrCodeParameters();

            // Key matching in the Add methods uses exact, case-sensitive string equality against
            // the configured array.
            AddRevision(item, url, parameterList);
            AddUrl(item, url, parameterList);
            AddId(item, url, parameterList);
            AddMobileOff(url, parameterList);
        }

        /// <summary>
        /// Rev is left out when the configured field name is blank, the item lacks that field, or
        /// the value is blank. The value is URL-encoded, so a space becomes "+".
        /// </summary>
        private void AddRevision(ILibraryItem item, StringBuilder url, string [] parameterList)
        {
            CheckHelper.CheckNull(item, "item");
            CheckHelper.CheckNull(url, "url");

            if (!parameterList.Contains(ParamRevision))
            {
                return;
            }

            var revisionFieldStaticName = _cfgService.GetRevisionFieldStaticName();
            if (!string.IsNullOrWhiteSpace(revisionFieldStaticName) && item.FieldValueList.ContainsKey(revisionFieldStaticName))
            {
                var revisionFieldValue = item.FieldValueList [revisionFieldStaticName];
                if (!string.IsNullOrWhiteSpace(revisionFieldValue))
                {
                    url.AppendFormat(CultureInfo.InvariantCulture, ParamTemplate, ParamRevision, HttpUtility.UrlEncode(revisionFieldValue));
                }
            }
        }

        /// <summary>
        /// The site URL is URL-encoded as a single parameter value, so "://" becomes "%3a%2f%2f".
        /// </summary>
        private void AddUrl(ILibraryItem item, StringBuilder url, string [] parameterList)
        {
            if (!parameterList.Contains(ParamUrl))
            {
                return;
            }
            url.AppendFormat(CultureInfo.InvariantCulture, ParamTemplate, ParamUrl, HttpUtility.UrlEncode(item.Site.Url));
        }

        /// <summary>
        /// UniqueId is formatted with the invariant culture and is not URL-encoded.
        /// </summary>
        private void AddId(ILibraryItem item, StringBuilder url, string [] parameterList)
        {
            if (!parameterList.Contains(ParamId))
            {
                return;
            }
            url.AppendFormat(CultureInfo.InvariantCulture, ParamTemplate, ParamId, item.UniqueId);
        }

        /// <summary>
        /// Adds "mobile=0". The key is lowercase here, unlike the other keys, and the list must
        /// match it exactly.
        /// </summary>
        private void AddMobileOff(StringBuilder url, string [] parameterList)
        {
            if (!parameterList.Contains(ParamMobile))
            {
                return;
            }
            url.AppendFormat(CultureInfo.InvariantCulture, ParamTemplate, ParamMobile, 0);
        }
        #endregion
    }
}
