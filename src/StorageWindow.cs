/*
 * Builds a storage window from the "UIStorageWindow" NGUI prefab and fills its backpack and
 * storage tables through two slot controllers. Both tables refresh on construction and on each
 * view change while visible. Clear detaches the static selection handler and clears both
 * controllers.
 */
using SolleTo.Infrastructure;
using EvriNex;

public class StorageWindow : GameWindow
{
    SlotController                      backpackSlotController_;
    SlotController                      storageSlotController_;
    StorageWindowHierarchy              windowHierarchy_;


    public StorageWindow()
        : base(true, true)
    {
        ExclusiveGroup = 1;

        EvriNex.Infrastructure.PrefabsManagerNGUI rm;
            SingletonManager.Get(out rm);

        windowHierarchy_ = rm.InstantiateNGUIIn<StorageWindowHierarchy>("UIStorageWindow", nguiManager.UiRoot.gameObject);

        SetContent(windowHierarchy_.transform, bottomAnchored:true);

        backpackSlotController_ = new SlotController('r', windowHierarchy_.BackpackContentsTable, "UIInventorySlot");
        storageSlotController_ = new SlotController('s', windowHierarchy_.StorageContentsTable, "UIInventorySlot");

        // The event is static, so the handler must be removed in Clear, or the window stays
        // referenced and keeps writing to its label.
        SlotController.SelectedItemChanged += OnSelectedItemChanged;


        windowHierarchy_.BackpackTitle.text = Localisations.Get("UI_LeftSideMenu_BackPack");

        UpdateView();

        ViewChanged += HandleViewChanged;
    }


    void OnSelectedItemChanged(object sender, MessageEventArguments e)
    {
        windowHierarchy_.DescriptionLabel.text = e.Message;
    }

    void HandleViewChanged(object sender, BoolEventArguments e)
    {
        // Hidden windows skip rebuilding both slot tables.
        if(Visible)
            UpdateView();
    }

    void UpdateView()
    {
        backpackSlotController_.UpdateView();
        storageSlotController_.UpdateView( );
    }


    public override void Clear()
    {
        SlotController.SelectedItemChanged -= OnSelectedItemChanged;

        backpackSlotController_.Clear();
        storageSlotController_.Clear();
    }
}
