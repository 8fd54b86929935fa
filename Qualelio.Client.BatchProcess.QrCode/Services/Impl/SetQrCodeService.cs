/*
 * Applies QR stamping to a list of library items in order. For each item it builds the QR text,
 * builds placement settings from configuration, stamps the item's local file into a temporary PDF,
 * and copies that PDF back over the local file. Cancellation is checked before each item, so an
 * item already started always finishes. An exception on one item stops the loop and reaches the
 * caller, after that item's temporary file is deleted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Qualelio.Client.BatchProcess.QrCode.Entities;
using Qualelio.Client.BatchProcess.Services;
using Qualelio.Client.Common.Entity;
using Qualelio.Client.Common.Util;

namespace Qualelio.Client.BatchProcess.QrCode.Services.Impl
{
    internal class SetQrCodeService : ISetQrCodeService
    {
        private readonly ICfgService _cfgService;
        private readonly IQrCodeService _qrCodeService;
        private readonly IQrCodeTextService _qrCodeTextService;
        private readonly IBatchProcessItemLocalPathService _itemLocalPathService;

        public SetQrCodeService(ICfgService cfgService, IQrCodeService qrCodeService, IQrCodeTextService qrCodeTextService, IBatchProcessItemLocalPathService itemLocalPathService)
        {
            _cfgService = cfgService;
            _qrCodeService = qrCodeService;
            _qrCodeTextService = qrCodeTextService;
            _itemLocalPathService = itemLocalPathService;
        }

        /// <summary>
        /// A cancelled token returns before any item is touched.
        /// </summary>
        public void Process(IList<ILibraryItem> itemList, CancellationToken token)
        {
            CheckHelper.CheckNull(itemList, "itemList");

            if (token.IsCancellationRequested)
            {
                return;
            }

            ProcessItemList(itemList, token);
        }

        /// <summary>
        /// Items stamped before cancellation or an exception keep their changes on disk. Nothing is
        /// rolled back.
        /// </summary>
        private void ProcessItemList(IList<ILibraryItem> itemList, CancellationToken token)
        {
            CheckHelper.CheckNull(itemList, "itemList");

            foreach (var item in itemList)
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                ProcessItem(item);
            }
        }

        /// <summary>
        /// Text and settings are built before the try block, so failures there leave no file to
        /// clean up. tempPath stays empty until Add returns, so a failure inside Add deletes
        /// nothing here. The page range comes from the item's
        /// "Qualelio.Client.BatchProcess.QrCode.Page.Range" field.
        /// </summary>
        private void ProcessItem(ILibraryItem libraryItem)
        {
            CheckHelper.CheckNull(libraryItem, "libraryItem");

            var qrCodeText = _qrCodeTextService.CreateQrCodeText(libraryItem);
            var positionParam = CreateQrCodePositionParam();

            var tempPath = string.Empty;

            try
            {
                var itemPath = _itemLocalPathService.Get(libraryItem);
                tempPath = _qrCodeService.Add(itemPath, qrCodeText, positionParam, libraryItem.GetFieldValueByKey("Qualelio.Client.BatchProcess.QrCode.Page.Range"));

                // Overwrite is true, so the stamped copy replaces the local file in place.
                File.Copy(tempPath, itemPath, true);
            }
            finally
            {
                DeleteTempFile(tempPath);
            }
        }

        /// <summary>
        /// Settings are re-read for every item, so configuration changes between items take effect.
        /// Index 0 holds the x coordinate or width and index 1 holds the y coordinate or height, so
        /// each array needs at least two elements.
        /// </summary>
        private QrCodePositionParam CreateQrCodePositionParam()
        {
            var size = _cfgService.GetQrCodeSize();
            var position = _cfgService.GetQrCodePosition();
            var textPosition = _cfgService.GetQrCodeTextPosition();

            return new QrCodePositionParam
            {
                PosX = position [0],
                PosY = position [1],
                Width = size [0],
                Height = size [1],
                Text = _cfgService.GetQrCodeText(),
                TextFontPath = _cfgService.GetQrCodeTextFontPath(),
                TextFontSize = _cfgService.GetQrCodeTextFontSize(),
                TextFontColor = _cfgService.GetQrCodeTextFontColor(),
                TextPosX = textPosition [0],
                TextPosY = textPosition [1],
                QrCodePositionAnchor = _cfgService.GetPositionAnchor()
            };
        }

        /// <summary>
        /// string.Empty passes the null check, and empty paths are skipped, so no delete is
        /// attempted when no temporary file was produced.
        /// </summary>
        private static void DeleteTempFile(string qrTempFilePath)
        {
            CheckHelper.CheckNull(qrTempFilePath, "qrTempFilePath");

            if (!string.IsNullOrEmpty(qrTempFilePath))
            {
                File.Delete(qrTempFilePath);
            }
        }
    }
}
