/*
 * Shows the layers of a drawing import as a checkable list with an all-layers box, plus a choice
 * of one section per file or one per layer, as a wizard step. Both LoadData and SaveData work on a
 * shared ImportData, taken from Initialize or from the holder passed to InitializeData. Three
 * handlers keep the all-layers box in step with the item ticks, and the eventsEnabled flag mutes
 * the per-item handler while CheckAllLayers ticks every item.
 */
using System;
using System.Windows.Forms;

namespace PelviNor
{
  public partial class ImportDxfStep2 : UserControl, IimportStep, SyvoLia.Baseclasses.IImportExportStep
  {
    private ImportData ImportDataInfo;
    private SyvoLia.Baseclasses.ImportExportDataHolder ImportInfo;
    /// <summary>
    /// Starts false and becomes true only at the end of CheckAllLayers, so the ItemChecked handler
    /// does nothing until that method has run once.
    /// </summary>
    private bool eventsEnabled;

    #region Public API

    public ImportDxfStep2()
    {
      InitializeComponent();
    }

    #region Implementation of IimportStep

    public void Initialize(ImportData importData)
    {
      ImportDataInfo = importData;
    }

    #endregion

    #endregion

    #region SyvoLia.Baseclasses.IImportExportStep

    public void InitializeData(SyvoLia.Baseclasses.ImportExportDataHolder info)
    {
      ImportInfo = info;

      if (ImportDataInfo != null)
      {
        // Storing the object from Initialize in UserData makes the holder see the same ImportData;
        // this happens only if Initialize ran before this call.
        info.UserData = ImportDataInfo;
      }
    }

    public void LoadData()
    {
      var importDataInfo = ImportDataInfo ?? (ImportData)ImportInfo.UserData;

      // Per-layer sectioning maps to OneSectionPerLayer and per-file sectioning to OneSectionOnly,
      // and SaveData applies the reverse mapping.
      radioButtonSectionByLayer.Checked = importDataInfo.ImportMethod == ImportMethodEnum.OneSectionPerLayer;

      // A null or empty layer list leaves the list view and the all-layers box as they were.
      if (importDataInfo.LayerList != null 
        && importDataInfo.LayerList.Length != 0)
      {
        listViewLayers.Items.Clear();
        int length = importDataInfo.LayerList.Length;
        checkBoxAllLayers.Checked = true;

        for (int layeri = 0; layeri < length; layeri++)
        {
          var layer = importDataInfo.LayerList[layeri];

          var itemx = listViewLayers.Items.Add(layer.Name);
          itemx.Checked = layer.Enabled;
          // The Tag keeps the ImportOption so that SaveData can write the tick back onto the same
          // layer object.
          itemx.Tag = layer;
        }

        checkBoxAllLayers.Checked = listViewLayers.CheckedItems.Count == length;
      }
    }

		/// <summary>
    /// Saves the data from the form to the 
    ///   ImportDataInfo/ImportInfo.UserData.
    /// </summary>
    public void SaveData()
    {
      var importDataInfo = ImportDataInfo ?? (ImportData)ImportInfo.UserData;

      importDataInfo.ImportMethod = radioButtonSectionByLayer.Checked 
        ? ImportMethodEnum.OneSectionPerLayer : ImportMethodEnum.OneSectionOnly;

      ListViewItem item = null;
      int layerCount = listViewLayers.Items.Count;
      var layers = new ImportOption[layerCount];
      bool someChecked = false;

      for (int itemi = 0; itemi < layerCount; itemi++)
      {
        item = listViewLayers.Items[itemi];
        layers[itemi] = (ImportOption)item.Tag;
        layers[itemi].Enabled = item.Checked;
        someChecked = someChecked || item.Checked;
      }

      // With nothing ticked, the list becomes an empty array rather than all layers disabled; for
      // example, three layers with none ticked give length 0, and a later LoadData then leaves the
      // list view unchanged.
      if (someChecked)
      {
        importDataInfo.LayerList = layers;
      }
      else
      {
        importDataInfo.LayerList = new ImportOption[0];
      }
    }

    public bool Verify(out string error)
    {
      error = "";

      if (string.IsNullOrEmpty(error))
      {
        return true;
      }

      return false;
    }

    public int VerifyData(out string error)
    {
      error = "";

      if (string.IsNullOrEmpty(error))
      {
        return 2;
      }

      return -1;
    }

    #endregion

    private void CheckAllLayers(bool selected)
    {
      eventsEnabled = false;
      checkBoxAllLayers.Checked = selected;
      int layerCount = listViewLayers.Items.Count;

      for (int layeri = 0; layeri < layerCount; layeri++)
      {
        listViewLayers.Items[layeri].Checked = selected;
      }

      eventsEnabled = true;
    }

    private void CheckLayer(int layerIndex, bool selected)
    {
      if (selected)
      {
        int layerCount = listViewLayers.Items.Count;
        bool allChecked = true;

        // ItemCheck fires before the item changes, so the item being ticked is skipped and treated
        // as checked; for example, with B and C ticked, ticking A checks the all-layers box.
        for (int layeri = 0; layeri < layerCount && allChecked; layeri++)
        {
          if (layeri != layerIndex)
          {
            allChecked = allChecked && listViewLayers.Items[layeri].Checked;
          }
        }

        checkBoxAllLayers.Checked = allChecked;
      }
      else
      {
        if (checkBoxAllLayers.Checked)
        {
          checkBoxAllLayers.Checked = false;
        }
      }
    }

    private void CheckedLayer(ListViewItem layerItem)
    {
      bool allChecked = true;

      if (layerItem.Checked)
      {
        //optimistic approach - for cases where we select all the layers at once
        int layerCount = listViewLayers.Items.Count;

        for (int layeri = 0; layeri < layerCount && allChecked; layeri++)
        {
          allChecked = allChecked && listViewLayers.Items[layeri].Checked;
        }
      }
      else
      {
        allChecked = false;
      }

      checkBoxAllLayers.Checked = allChecked;
    }

    #region Event handlers

    private void checkBoxAllLayers_MouseClick(object sender, MouseEventArgs e)
    {
      // The box has AutoCheck off, so Checked still holds the old state here and its negation is
      // the requested one.
      CheckAllLayers(!((CheckBox)sender).Checked);
    }

    private void listViewLayers_ItemCheck(object sender, ItemCheckEventArgs e)
    {
      CheckLayer(e.Index, e.NewValue == CheckState.Checked);
    }

    private void listViewLayers_ItemChecked(object sender, ItemCheckedEventArgs e)
    {
      if (eventsEnabled)
      {
        CheckedLayer(e.Item);
      }
    }

    #endregion
  }
}
