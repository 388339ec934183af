/*
 * Runs the garage screen and hands off to the customise screen. SetUpGarage builds one
 * GarageIconScript per catalogue car, each holding a 3D vehicle icon that SpawIcon clones from the
 * prefab whose vehicle type matches. ClearGarage destroys those icons when the garage closes.
 * Refresh updates the existing icons in place, so it must walk the catalogue in the same order and
 * skip the same cars as SetUpGarage. Opening either screen closes the other one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GarageControler : MonoBehaviour {
    [SerializeField] UIPanel GaragePanel;
    [SerializeField] CustomiseMenuControler CustomisePanel;
    [SerializeField] List<GarageIconScript> GarageIcons;
    /// <summary>
    /// Vehicle icon prefabs, searched by type. icons[0] is also cloned as the fallback when no type
    /// matches.
    /// </summary>
    [SerializeField] UIVehicleicon[] icons;
    [SerializeField] GarageIconScript IconPrefab;
    [SerializeField] UIGrid Grid;
    [SerializeField] UIScrollView View;
    [SerializeField] Transform[] Camerapos;

    public void OpenGarage() {
        CloseCustomise();
        GaragePanel.gameObject.SetActive(true);
        StartCoroutine(SetUpGarage());
    }

    public void OpenCustomise() {
        CloseGarage();
        // A destroyed icon counts as null in Unity, so after CloseCustom a new icon is spawned for
        // the equipped vehicle.
        if (CustomisePanel.currentCar == null) {
            CustomisePanel.currentCar = getIcon(SaveGameHandler.instance.GetEquippedVehicle());
        }
        CustomisePanel.OpenCustom();
    }

    public IEnumerator SetUpGarage() {
        // Camera and layout work wait until the end of the frame in which the garage panel was
        // activated.
        yield return new WaitForEndOfFrame();

        MainUIControler.Instance.Set3DCameraView(Camerapos[0], Camerapos[1], Camerapos[2]);
        // Icons are built only when the list is empty, which ClearGarage restores on close.
        if (GarageIcons.Count == 0) {
            View.ResetPosition();
            CarData Data = ControlScript.Instance.carData;
            View.ResetPosition();
            for (int i = 0; i < Data.NumberOfCars; i++) {
                Car tempcar = Data.GetCarFromIterator(i);
                CarInfo tempInfo = SaveGameHandler.instance.GetCar(tempcar.GetVehicleType);

                // In the Amazon build a locked TubeBuggy gets no icon, so from that point on, icon
                // indexes no longer match catalogue indexes.
                if (ControlScript.Instance.amazonVersion && tempcar.GetVehicleType == Vehicles.TubeBuggy && !tempInfo.unlocked) {
                    continue;
                }

                GarageIconScript tempicon = Instantiate(IconPrefab) as GarageIconScript;
                UIVehicleicon tempVicon = getIcon(tempcar.GetVehicleType);

                // Equipped is decided by comparing the car's old id with the saved equipped
                // vehicle id.
                bool equip = tempcar.GetOldID == SaveGameHandler.instance.GetEquippedVehicle();
                tempicon.SetUp(tempInfo, tempcar, tempVicon, equip, View);

                tempicon.transform.parent = Grid.transform;
                tempicon.transform.localScale = new Vector3(1, 1, 1);
                GarageIcons.Add(tempicon);
                Grid.Reposition();
                View.ResetPosition();
            }
        }
        else
            yield return new WaitForEndOfFrame();
        // The layout is forced to a vertical arrangement with at most 2 per line on every open,
        // after the icons exist.
        Grid.arrangement = UIGrid.Arrangement.Vertical;
        Grid.maxPerLine = 2;
        Grid.Reposition();

        View.ResetPosition();
        View.RestrictWithinBounds(true);
        yield return new WaitForEndOfFrame();
    }

    public IEnumerator ClearGarage() {
        MainUIControler.Instance.Clear3dCamera();
        if (GarageIcons.Count > 0) {
            for (int i = 0; i < GarageIcons.Count; i++) {
                Destroy(GarageIcons[i].gameObject);
            }
            GarageIcons = null;
            GarageIcons = new List<GarageIconScript>();
        }
        Grid.Reposition();
        View.ResetPosition();
        yield return new WaitForEndOfFrame();
    }

    public void StartRefresh() {
        if (GarageIcons.Count > 0) {
            StartCoroutine(Refresh());
        }
    }

    private IEnumerator Refresh() {
        yield return new WaitForEndOfFrame();
        if (GarageIcons.Count > 0) {
            CarData Data = ControlScript.Instance.carData;
            int skipped = 0;
            for (int i = 0; i < GarageIcons.Count; i++) {
                // Matches icons to cars by index; a skipped locked TubeBuggy moves this icon and
                // every later one on to the next car.
                Car tempcar = Data.GetCarFromIterator(i + skipped);
                CarInfo tempInfo = SaveGameHandler.instance.GetCar(tempcar.GetVehicleType);
                // Example: a catalogue of A, a locked TubeBuggy and C gives icons A and C. At i =
                // 1 the TubeBuggy is read, skipped becomes 1, and icon 1 is refreshed with C.
                if (ControlScript.Instance.amazonVersion && tempcar.GetVehicleType == Vehicles.TubeBuggy && !tempInfo.unlocked) {
                    skipped++;
                    tempcar = Data.GetCarFromIterator(i + skipped);
                    tempInfo = SaveGameHandler.instance.GetCar(tempcar.GetVehicleType);
                }

                bool equip = tempcar.GetOldID == SaveGameHandler.instance.GetEquippedVehicle();
                GarageIcons[i].Refresh(tempInfo, tempcar, equip);
            }
        }
    }

    public UIVehicleicon getIcon(Vehicles VehicletoGet, Transform trans = null, bool rotation = true) {
        return SpawIcon(VehicletoGet, trans, rotation);
    }

    /// <summary>
    /// Resolves a saved vehicle id to its type through the catalogue, then spawns the icon the same
    /// way as the type overload.
    /// </summary>
    public UIVehicleicon getIcon(int VehicletoGet, Transform trans = null, bool rotation = true) {
        Vehicles veh = ControlScript.Instance.carData.GetCarFromID(VehicletoGet).GetVehicleType;
        return SpawIcon(veh, trans, rotation);
    }

    /// <summary>
    /// Clones the first prefab in icons whose type matches and parents it under trans when one is
    /// given. With no match, icons[0] is cloned and marked Valid = false.
    /// </summary>
    private UIVehicleicon SpawIcon(Vehicles VehicletoGet, Transform trans = null, bool rotation = true) {
        foreach (UIVehicleicon vehicle in icons) {
            if (vehicle.getthisVehicle == VehicletoGet) {
                UIVehicleicon tempIcon = Instantiate(vehicle) as UIVehicleicon;
                if (trans != null)
                    tempIcon.SetParent(trans, rotation);

                return tempIcon;
            }
        }
        UIVehicleicon NoIcon = Instantiate(icons[0]) as UIVehicleicon;
        NoIcon.Valid = false;
        if (trans != null)
            NoIcon.SetParent(trans, rotation);
        return NoIcon;
    }

    public void CloseAll() {
        CloseGarage();
        CloseCustomise();
    }

    public void CloseGarage() {
        // Clearing is skipped when no icons exist, which also leaves the 3D camera as it is.
        if (GarageIcons.Count != 0) {
            StartCoroutine(ClearGarage());
        }
        GaragePanel.gameObject.SetActive(false);
    }
    public void CloseCustomise() {
        CustomisePanel.CloseCustom();
    }

    public void RefreshCustom() {
        CustomisePanel.Refresh();
    }
}
