/*
 * Creates chat dialogs from Resources prefabs and keeps them as children of this object.
 * CreateDialog looks up the prefab name by eDialogType, instantiates it and resets it under this
 * transform, then hands it the shared ChatViewModel and initializes it. The Show helpers cast the
 * result to the concrete dialog and call its setup. ForceCloseDialog hides every child that
 * carries a ChatDialogBase.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using EZBackground;

public class ChatDialogManager : MonoBehaviour
{
    /// <summary>
    /// Assigned from code rather than the inspector; every created dialog receives this reference
    /// before Initialize.
    /// </summary>
    [NonSerialized]
    public ChatViewModel chatViewModel;

    public ChatBlackPanel blackPanel;

    /// <summary>
    /// Indexed by the int value of eDialogType, so entries must follow the enum order and cover all
    /// 17 members. An enum value past the end of the array throws.
    /// </summary>
    public string[] dialogPrefabNames;
    public enum eDialogType
    {
        GroupNameEdit,
        GroupMain,
        GroupSearch ,
        GroupSearchResult ,
        GroupMember ,
        GroupMemberList,
        AllChatThread,
        MemberInviteDialog,
        GroupEdit,
        GroupSetting,
        GroupAtmosphereDialog,
        GroupExpDialog,
        GroupEmblemDialog,
        GroupLoginBonusDialog,
        NiceHistoryDialog,
        GreetingDeleteDialog,
        PrivateCreateDialog
    }

    public ChatDialogBase CreateDialog(eDialogType tType )
    {
        //ダイアログPrefab取得
        GameObject prefab = GetDialogPrefab(tType);
        //ダイアログ生成
        GameObject dialog = (GameObject)GameObject.Instantiate(prefab);
        // Parenting keeps the world transform, so local position, scale and rotation are reset to
        // place the dialog at this object's origin.
        dialog.transform.parent = this.gameObject.transform;
        dialog.transform.localPosition = Vector3.zero;
        dialog.transform.localScale = Vector3.one;
        dialog.transform.localRotation = Quaternion.identity;

        //ポップアップ進行クラス生成
        ChatDialogBase dialogBase = dialog.GetComponent<ChatDialogBase>();

        // Set before Initialize so initialization can use the view model.
        dialogBase.chatViewModel = chatViewModel;
        dialogBase.Initialize();
        // Dialogs with a delayed show animation start fully transparent.
        if(dialogBase.IsShowAnimDelay)
        {
            dialog.GetComponent<UIPanel>().alpha = 0;
        }

        return dialogBase;
    }

    public GameObject GetDialogPrefab(eDialogType tType)
    {
        return Resources.Load(dialogPrefabNames[(int)tType]) as GameObject;
    }

    public void ForceCloseDialog()
    {

        // Children without a ChatDialogBase are skipped; the others get HideDialog rather than
        // being destroyed here.
        foreach (Transform tChild in this.gameObject.transform)
        {
            GameObject tDialogP = tChild.gameObject;
            ChatDialogBase tBase = tDialogP.GetComponent<ChatDialogBase>();

            if (tBase == null)
            {
                continue;
            }
            tBase.HideDialog();
        }
    }

    public ChatDialogBase ShowGroupEditDialog( GroupSettingDialog tDialog  )
    {
        // Reads chat info from the current page, which must be a group page for this cast to be
        // non-null.
        var groupViewModel = chatViewModel.currentPage as ChatGroupPageViewModel;
        var dialog = CreateDialog(eDialogType.GroupEdit) as GroupEditDialog;
        dialog.Setup( groupViewModel.GetChatInfo( groupViewModel.chatId) , tDialog );
        return dialog;
    }
    public void ShowNiceHistroyDialog()
    {
        var dialog = CreateDialog(eDialogType.NiceHistoryDialog) as NiceHistoryDialog;
    }
    public void ShowGroupLoginBonusDialog()
    {
        // The dialog is created only in the callback, once the login bonus response is available
        // for Setup.
        GroupLoginBonusRequest request = new GroupLoginBonusRequest();
        request.OnResult = OnNetLoginBonusFinsihed;
        MenuRequestFacade.Instance.SendAnimatedBlockClickingRequest(request);

    }
    public void OnNetLoginBonusFinsihed(Dictionary<string, object> tDic)
    {
        var dialog = CreateDialog(eDialogType.GroupLoginBonusDialog) as GroupLoginBonusDialog;
        dialog.Setup(tDic);
    }



    public ChatDialogBase ShowGroupSettingDialog(ChatGroupPageViewModel tParent)
    {
        // tParent becomes the dialog's Parent, while the chat info comes from the current page.
        var groupViewModel = chatViewModel.currentPage as ChatGroupPageViewModel;
        var dialog = CreateDialog(eDialogType.GroupSetting) as GroupSettingDialog;
        dialog.Parent = tParent;
        dialog.Setup(groupViewModel.GetChatInfo(groupViewModel.chatId));
        return dialog;
    }

    public ChatDialogBase ShowGreetingDeleteDialog(ChatGreetingPageViewModel tParent)
    {
        var dialog = CreateDialog(eDialogType.GreetingDeleteDialog) as GreetingDeleteDialog;
        dialog.Setup(tParent);

        return dialog;
    }

    public ChatDialogBase ShowEmblemEditDialog(GroupSettingDialog tDialog)
    {
        var dialog = CreateDialog(eDialogType.GroupEmblemDialog) as GroupEmblemDialog;
        dialog.Parent = tDialog;
        return dialog;
    }
}
