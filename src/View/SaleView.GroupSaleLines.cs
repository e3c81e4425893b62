using Ixbenix.Helper;
using Ixbenix.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;

namespace Ixbenix.View
{
    /// <summary>
    /// Interaktionslogik für SaleView.xaml
    /// </summary>
    public partial class SaleView : UserControl, INotifyPropertyChanged
    {
    private async void GroupSaleLines()
    {
      // Merging is skipped entirely while any non-offer line has a negative total, so the list is
      // left unchanged and not renumbered.
      if (SaleItemsList.Where(x => x.IsOffer == false).Any(x => x.TotalPriceAsIs < 0))
        {
            return;
        }

      // Lines merge only when ItemId, PriceAsIs, Description, Comment and IsPrinted all match;
      // the same item at another price, or not yet sent to the kitchen, stays separate.
      List<SaleLineModel> list = SaleItemsList
      .GroupBy(item => new { item.ItemId, item.PriceAsIs, item.Description, item.Comment, item.IsPrinted })
      .Select(group => {
        // Copy the first item in the group which is  "x" kvar av dessa items i gruppen för att behålla deras andra values
        var firstItem = group.First();
        // create a new item which will show the total for this grp
        var item = new SaleLineModel();
        // Every property is copied by reflection, so a new SaleLineModel property is taken from
        // the group's first line unless named below.
        var properties = typeof(SaleLineModel).GetProperties();

        foreach (var property in properties) {
          if (property.PropertyType == typeof(decimal) && property.Name == "TotalPriceAsIs") {
            property.SetValue(item, group.Sum(i => (decimal)property.GetValue(i)));
          } else if (property.PropertyType == typeof(decimal) && property.Name == "TotalPriceWithTax") {
            property.SetValue(item, group.Sum(i => (decimal)property.GetValue(i)));
          } else if (property.PropertyType == typeof(decimal) && property.Name == "TotalTaxValue") {
            property.SetValue(item, group.Sum(i => (decimal)property.GetValue(i)));
          }
          else if (property.PropertyType == typeof(int) && property.Name == "Quantity") {
            // Example: lines of quantity 2 and 3 become one line of quantity 5.
            property.SetValue(item, group.Sum(i => (int)property.GetValue(i)));
          } else 
          {
            property.SetValue(item, property.GetValue(firstItem)); //Allting är heller read från första item och inte ta en från seperat item
          }


        }

        return item; // Returnera vall combined values
      }
      ).ToList();
      // Ids restart at 1 in group order, replacing the first line's copied Id.
      var id = 1;
      foreach (var item in list) {
        item.Id = id++;
      }


      SaleItemsList.Clear();

      // A new collection is assigned, so the customer display must be rebound to it below.
      SaleItemsList = new ObservableCollection<SaleLineModel>(list.ToList().OrderBy(x => x.Id));

      if (GlobalInfo.CompanyInfo.ShowCustomerDisplay)
        customerDisplay.listViewItems.DataContext = SaleItemsList;
      await UpdateTotalPrice();
    }
  }
}
