/*
 * Shows the level variants of one vehicle id one at a time. Show looks up the definitions, sorts
 * them by lv, sizes the dot row and draws the lowest level. Swipes and the left and right buttons
 * then step through the levels with wrap-around. Hide removes the button listeners and fires the
 * panel's child-view-hidden event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

class VehicleShower : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{

    Vector3 startDragPoint;
    Vector3 endDragPoint;
    Avatar avatar;
    Toggle dot;
    List<Toggle> dotList;
    Text vName;

    List<VehicleDef> vehicleDefList;
    int currentVehicleIndex;
    VehicleDef currentVehicleDef;

    Button leftBtn;
    Button rightBtn;
    Button closeBtn;

    void Awake()
    {
        avatar = transform.FindChild("Avatar").gameObject.AddComponent<Avatar>();
        dotList = new List<Toggle>();
        dot = transform.FindChild("DotGroup/Dot1").GetComponent<Toggle>();
        dot.interactable = false;
        dotList.Add(dot);
        vName = transform.FindChild("Avatar/Name").GetComponent<Text>();

        leftBtn = transform.FindChild("Left").GetComponent<Button>();
        rightBtn = transform.FindChild("Right").GetComponent<Button>();
        closeBtn = transform.FindChild("CloseBtn").GetComponent<Button>();
    }



    public void OnBeginDrag(PointerEventData eventData)
    {
        startDragPoint = eventData.pressPosition;
    }

    /// <summary>
    /// Must stay in place: Unity's event system delivers begin-drag and end-drag only to an object
    /// that implements IDragHandler.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Vector2 currPos = eventData.position;
        float offset = currPos.x - startDragPoint.x;
        // A positive offset steps to the previous level and a negative one to the next; zero keeps
        // the index but still redraws.
        if (offset > 0)
        {
            currentVehicleIndex--;
        }
        else if (offset < 0)
        {
            currentVehicleIndex++;
        }

        CheckIndex();

        ShowAvatar();
    }

    private void ShowAvatar()
    {
        avatar.Show(currentVehicleDef);
        vName.text = currentVehicleDef.childName;

        Toggle toggle = dotList[currentVehicleIndex];
        toggle.isOn = true;
    }

    public void Show(int id)
    {
        gameObject.SetActive(true);

        vehicleDefList = VehicleConfig.vehicleMap[id];
        // Sorts the list held in VehicleConfig.vehicleMap in place, lowest level first.
        vehicleDefList.Sort((x, y) => x.lv.CompareTo(y.lv));

        int currCount = dotList.Count;
        // Dots grow to the number of levels but are never destroyed. The loops below hide the
        // surplus dots and reset every visible one to off.
        for (int i = currCount; i < vehicleDefList.Count; i++)
        {
            var go = UnityEngine.Object.Instantiate(dot.gameObject);
            go.transform.SetParent(dot.transform.parent);
            go.transform.localScale = Vector3.one;
            var toggle = go.GetComponent<Toggle>();
            dotList.Add(toggle);
        }

        for (int i = 0; i < vehicleDefList.Count; i++)
        {
            Toggle toggle = dotList[i];
            toggle.gameObject.SetActive(true);
            toggle.isOn = false;
        }
        for (int i = vehicleDefList.Count; i < dotList.Count; i++)
        {
            Toggle toggle = dotList[i];
            toggle.gameObject.SetActive(false);
        }

        currentVehicleIndex = 0;
        currentVehicleDef = vehicleDefList[currentVehicleIndex];

        ShowAvatar();

        leftBtn.onClick.AddListener(onLeft);
        rightBtn.onClick.AddListener(onRight);
        closeBtn.onClick.AddListener(onClose);
    }

    void onClose()
    {
        Hide();
    }

    void onRight()
    {
        currentVehicleIndex++;

        CheckIndex();

        ShowAvatar();
    }

    void onLeft()
    {
        currentVehicleIndex--;

        CheckIndex();

        ShowAvatar();
    }

    /// <summary>
    /// Wraps out-of-range indices, then refreshes the definition: with four levels, -1 becomes 3
    /// and 4 becomes 0.
    /// </summary>
    void CheckIndex()
    {
        currentVehicleIndex = currentVehicleIndex < vehicleDefList.Count ? currentVehicleIndex : 0;
        currentVehicleIndex = currentVehicleIndex >= 0 ? currentVehicleIndex : vehicleDefList.Count - 1;
        currentVehicleDef = vehicleDefList[currentVehicleIndex];
    }

    /// <summary>
    /// Fires the panel event with false, the event Vehicle waits on to reshow its avatar. Removing
    /// the listeners here keeps the next Show from adding them twice.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);

        closeBtn.onClick.RemoveListener(onClose);
        leftBtn.onClick.RemoveListener(onLeft);
        rightBtn.onClick.RemoveListener(onRight);

        VehiclePanel.FireHideChildViewHandler(false);
    }
}
