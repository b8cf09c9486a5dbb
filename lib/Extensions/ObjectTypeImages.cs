/*
 * Maps each location kind to a picture from the project resources, building the table on the first
 * request and handing callers a fresh bitmap copy, or null for a kind with no picture.
 */
using SimLink.Properties;
using SyvoLia.Baseclasses;
using System.Collections.Generic;
using System.Drawing;

namespace Extensions
{
  public static class ObjectTypeImages
  {
    /// <summary>
    /// Stays null until the first GetImageForLocation call fills it; after that it holds one entry
    /// per mapped kind.
    /// </summary>
    static Dictionary<LocationEnum, Bitmap> LocationImages;

    public static Bitmap GetImageForLocation(LocationEnum type)
    {
      // The table is built once, so later calls go straight to the lookup.
      if(LocationImages == null)
      {
        LocationImages = new Dictionary<LocationEnum, Bitmap>();
        LocationImages.Add(LocationEnum.LoadingBay, Resources.LocationLoadingBay);
        LocationImages.Add(LocationEnum.CementStation, Resources.LocationCementStation);
        LocationImages.Add(LocationEnum.Chute, Resources.LocationChute);
        LocationImages.Add(LocationEnum.Conveyor, Resources.LocationConveyor);
        LocationImages.Add(LocationEnum.MeetingPoint, Resources.LocationMeetingPoint);
        LocationImages.Add(LocationEnum.ProductionPlan, Resources.LocationProductionPlan);
        LocationImages.Add(LocationEnum.Recipient, Resources.LocationRecipient);
        LocationImages.Add(LocationEnum.Silo, Resources.LocationSilo);
        LocationImages.Add(LocationEnum.TopTransfer, Resources.LocationTopTransfer);
        // Both preparation plant kinds use the resources named Production rather than
        // PreparationPlant.
        LocationImages.Add(LocationEnum.PreparationPlant_Top, Resources.LocationProductionTop);
        LocationImages.Add(LocationEnum.PreparationPlant_Bottom, Resources.LocationProductionBottom);
        LocationImages.Add(LocationEnum.BackfillPlant, Resources.LocationBackfillPlant);
        LocationImages.Add(LocationEnum.BackfillRecipient, Resources.LocationBackfillRecipient);
        LocationImages.Add(LocationEnum.Workshop, Resources.LocationWorkshop);
        LocationImages.Add(LocationEnum.BatteryStation, Resources.LocationBatteryStation);
      }

      // A new Bitmap is built from the cached one, so a caller can dispose of or change its copy
      // without touching the table; any enum value not added above yields null.
      if (LocationImages.ContainsKey(type))
        return new Bitmap(LocationImages[type]);
      else
        return null;
    }
  }
}
