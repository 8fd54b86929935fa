/*
 * Reads content-type status settings from configuration, where each list is flat and grouped in
 * triples of content type, status field name and value. GetFieldList gathers the distinct field
 * names from both the before-publish and after-publish lists. The two status lookups return the
 * field name and parsed value for one content type, or null.
 */
using System;
using System.Collections.Generic;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Service;


namespace Qualelio.Client.BatchProcess.Std.Services.Impl
{
    internal class ContentTypeStatusFieldService : IContentTypeStatusFieldService
    {
        private readonly ICfgService _cfgService;


        //--------------------------------------------------------------
        //Constructor
        //--------------------------------------------------------------

        public ContentTypeStatusFieldService(ICfgService cfgService)
        {
            _cfgService = cfgService;
        }

        //--------------------------------------------------------------
        //Methods
        //--------------------------------------------------------------

        /// <summary>
        /// Get status field list
        /// </summary>
        public IList<string> GetFieldList()
        {
            var statusFieldList = new List<string>();

            var fieldList = _cfgService.GetContentTypeStatusFieldListBeforePublish();
            // Starting at index 1 with step 3 visits the field name of each triple. For
            // ["Doc","Status","2","Memo","Status","5"] the result is just ["Status"].
            for (var i = 1; i < fieldList.Count; i += 3)
            {
                if (!statusFieldList.Contains(fieldList[i]))
                {
                    statusFieldList.Add(fieldList[i]);
                }
            }


            // After-publish names are appended after the before-publish ones, skipping any already
            // present.
            var list = _cfgService.GetContentTypeStatusFieldListAfterPublish();

            for (var i = 1; i < list.Count; i += 3)
            {
                if (!statusFieldList.Contains(list[i]))
                {
                    statusFieldList.Add(list[i]);
                }
            }

            return statusFieldList;
        }

        public Tuple<string, object> GetBeforePublishStatus(string contentType)
        {
            var fieldList = _cfgService.GetContentTypeStatusFieldListBeforePublish();
            return GetStatusFieldName(fieldList, contentType);
        }

        public Tuple<string, object> GetAfterPublishStatus(string contentType)
        {
            var fieldList = _cfgService.GetContentTypeStatusFieldListAfterPublish();
            return GetStatusFieldName(fieldList, contentType);
        }

        private Tuple<string, object> GetStatusFieldName(IList<string> contentTypeStatusFieldList, string contentType)
        {
            // Starting at 2 keeps i-2 and i-1 in range, so only complete triples are read and a
            // trailing partial one is ignored.
            for (var i = 2; i < contentTypeStatusFieldList.Count; i += 3)
            {
                if (string.Equals(contentTypeStatusFieldList[i - 2], contentType, StringComparison.OrdinalIgnoreCase))
                {
                    var statusFieldName = contentTypeStatusFieldList[i - 1];

                    var text = contentTypeStatusFieldList[i];
                    // Guid is tried before int. A value that parses as neither skips this triple
                    // and the search continues, so the first parsable match wins. For "doc"
                    // against ("Doc","Status","2") the result is ("Status", 2 as an int).
                    if (Guid.TryParse(text, out var statusFieldValue))
                    {
                        return new Tuple<string, object>(statusFieldName, statusFieldValue);
                    }

                    if (int.TryParse(text, out var statusValue))
                    {
                        return new Tuple<string, object>(statusFieldName, statusValue);
                    }
                }
            }

            // Null means no triple matched the content type with a parsable value.
            return null;
        }
    }
}
