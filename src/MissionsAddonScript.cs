/*
 * Fills the pause menu's mission list with each active mission's description, progress and icon.
 * show rebuilds the label and icon references from the Container's Item rows every time before
 * filling them, so a change in the active mission count is picked up on the next show; hide only
 * deactivates the Container.
 */
using UnityEngine;

public class MissionsAddonScript : MonoBehaviour
{
    private UILabel[] uilPauseMenuMission;
    private UISprite[] uisPauseMenuMission;

    private Transform[] tMissionsMenuButtons;

    private UILabel[] uilMissionsMenuDescription;

    private UILabel[] uilMissionSkipCost;

    private GameObject container;

    private MissionsController hMissionsController;

    private int MissionsCount;

    /// <summary>
    /// Run on every show; finds Item_0, Item_1 and so on, one per active mission. A missing row
    /// leaves its slots null.
    /// </summary>
    private void init()
    {
        hMissionsController = GameObject.Find("Player").GetComponent<MissionsController>();

        container = transform.Find("Container").gameObject;

        MissionsCount = hMissionsController.getActiveMissionCount();

        uilPauseMenuMission = new UILabel[MissionsCount];
        uisPauseMenuMission = new UISprite[MissionsCount];

        Transform itemTransform;
        for (int i = 0; i < MissionsCount; i++)
        {
            if (container.transform.Find("MissionItems/Item_" + i.ToString()))
            {
                itemTransform = container.transform.Find("MissionItems/Item_" + i.ToString()).transform;
               
                uilPauseMenuMission[i] = itemTransform.Find("Description").GetComponent<UILabel>();
                uisPauseMenuMission[i] = itemTransform.Find("Icon").GetComponent<UISprite>();
            }
        }
    }

    public void show()
    {
        init();
        container.SetActive(true);
        updateMissionsDescription();
    }

    public void hide()
    {
        container.SetActive(false);
    }

    void updateMissionsDescription()
    {
        for (int i = 0; i < MissionsCount; i++)
        {
            updateMissionsDescription(i);
        }
    }

    void updateMissionsDescription(int index)
    {
        // A slot whose Item row is missing has nothing to fill.
        if (uilPauseMenuMission[index] == null)
        {
            return;
        }
        MissionDetail currentMissionDetail = hMissionsController.getCurrentMissionDetail(index);
        // Progress at or past the total reads "(Done)"; otherwise, for example, 3 of 10 reads
        // "(3/10)".
        if (currentMissionDetail.progressCount >= currentMissionDetail.totalCount)
        {
            uilPauseMenuMission[index].text = currentMissionDetail.description +" (Done)";
        }
        else
        {
            uilPauseMenuMission[index].text = currentMissionDetail.description + " (" + currentMissionDetail.progressCount + "/"
                        + currentMissionDetail.totalCount + ")";
        }
        uisPauseMenuMission[index].spriteName = hMissionsController.getMissionIconName(currentMissionDetail.type);
    }

}
