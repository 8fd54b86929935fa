/*
 * Handles a Telerik grid row event. If the row has a hierarchy and its item is a
 * LibraryItemViewModel whose sheet list is still null, the sheet list service processes that item.
 * Rows without a hierarchy, other item types and items that already have a sheet list are skipped,
 * so repeated events do not rebuild an existing list.
 */
using Telerik.Windows.Controls.GridView;
using Qualelio.Client.BatchProcess.Std.Services;
using Qualelio.Client.BatchProcess.Std.ViewModels;
using Qualelio.Client.Common.Wpf.Commands;

namespace Qualelio.Client.BatchProcess.Std.Commands
{
    public class InitSheetListCommand : BaseCommand
    {
        private readonly ISheetListService _sheetListService;

        public InitSheetListCommand(ISheetListService sheetListService)
        {
            _sheetListService = sheetListService;
        }

        public override void Execute(object parameter)
        {
            if (parameter is RowEventArgs eventArgs)
            {
                ExecuteInternal(eventArgs);
            }
        }

        private void ExecuteInternal(RowEventArgs rowEventArgs)
        {
            InitSheetList(rowEventArgs.Row);
        }

        private void InitSheetList(GridViewRowItem row)
        {
            if (!row.HasHierarchy)
            {
                return;
            }
            
            var itemViewModel = row.Item as LibraryItemViewModel;
            // The as-cast gives null for items of other types, and those rows are left alone.
            if (itemViewModel != null && itemViewModel.SheetList == null)
            {
                InitSheetInfo(itemViewModel);
            }
        }

        private void InitSheetInfo(LibraryItemViewModel itemViewModel)
        {
            _sheetListService.Process(itemViewModel);
        }
    }
}
