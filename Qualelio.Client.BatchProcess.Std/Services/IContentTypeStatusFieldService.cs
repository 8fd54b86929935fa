/*
 * Contract giving before- and after-publish statuses per content type, each as a string and value
 * pair, plus the field list that InitDataCommand registers as required.
 */
using System;
using System.Collections.Generic;

namespace Qualelio.Client.BatchProcess.Std.Services
{
    public interface IContentTypeStatusFieldService
    {
        Tuple<string, object> GetBeforePublishStatus(string contentType);

        Tuple<string, object> GetAfterPublishStatus(string contentType);

        IList<string> GetFieldList();
    }
}
