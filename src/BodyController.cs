/*
 * Keeps a player's body view in step with a stats model. The controller listens to the model's
 * skin, selected-artikul, body-type, side and visibility events, and Load builds a mob or human
 * view only while the model is visible. On a type change the old view stays in previousBodyView_
 * until the new view raises Updated, so HandleBodyViewUpdated disposes it only after the swap.
 * That handler forwards the update to listeners, passes the spine bone to the skill-effect
 * controller and reapplies the collider layer. Dispose detaches the model handlers and clears the
 * outgoing events.
 */
using System;
using Extensions;
using EvriNex.Actors;
using EvriNex.Models;

public class BodyController : IDisposable
{
	private PlayerStatsModel model_;

    public BodyView BodyView { get; private set; }

    public BodyType CurrentType
    {
        // Reports Human while no view has been built, for example when the model was hidden at
        // construction.
        get { return BodyView != null ? BodyView.Type : BodyType.Human; }
    }

    public event Action UpdateAnimatedViews;

    public event Action<PlayerBodyViewUpdatedEventArgs> Updated;

    public event Action ProjectileContainerUpdated;

    BodyView previousBodyView_;
    BodySkillFXController skillFXController;

    public BodyController(PlayerStatsModel model)
    {
        model_ = model;

        model_.SkinChanged += HandleSkinChanged;
        model_.SelectedArtikulChanged += HandleSelectedArtikulChanged;
        // Body-type changes go straight to Load, which replaces the view only when its type
        // differs from the model's.
        model_.BodyTypeChanged += Load;
        model_.SideChanged += SetFrenemyLayer;
        
        model_.visibility.VisibleChanged += HandleVisibleChanged;

        Load();
    }

    public void Dispose()
    {
        if (BodyView != null)
            BodyView.Dispose();
        
        BodyView = null;
        UpdateAnimatedViews = null;
        ProjectileContainerUpdated = null;
        Updated = null;

        model_.SkinChanged -= HandleSkinChanged;
        model_.SelectedArtikulChanged -= HandleSelectedArtikulChanged;
        model_.BodyTypeChanged -= Load;
        model_.SideChanged -= SetFrenemyLayer;
        model_.visibility.VisibleChanged -= HandleVisibleChanged;
        model_.OnSkillEffectsReceived -= HandleSkillEffectsReceiving;
    }

    public AnimatedItemView[] GetAnimatedViews()
    {
        // A human view contributes its held item as a second animated view, while other body types
        // contribute only the body.
        if (CurrentType == BodyType.Human)
            return new AnimatedItemView[] { BodyView, BodyView.ItemView };
        return new AnimatedItemView[] { BodyView };
    }

    #region HANDLERS
    private void HandleVisibleChanged()
    {
        // Becoming visible triggers Load when nothing was built while hidden or the model's type
        // changed meanwhile. Any other case only toggles the existing view, resets its animator
        // and reapplies the layer.
        if (model_.visibility.Visible && (BodyView == null || CurrentType != model_.BodyType))
        {
            Load();
        }
        else
        {
            if (BodyView != null)
            {
                BodyView.SetVisible(model_.visibility.Visible);
                BodyView.ResetAnimator();
                SetFrenemyLayer();
            }
        }
    }

    private void HandleBodyViewUpdated(PlayerBodyViewUpdatedEventArgs args)
    {
        Updated.SafeInvoke(args);
        UpdateAnimatedViews.SafeInvoke();
        if (CurrentType == BodyType.Human)
            ProjectileContainerUpdated.SafeInvoke();

        // The outgoing view is disposed here rather than in Load, so the old body stays in place
        // until the new one reports it has loaded.
        if (previousBodyView_ != null)
            previousBodyView_.Dispose();

        if (skillFXController != null)
            skillFXController.SetSpine(args.SpineBone);
        else
            Log.Error("[BodyController::HandleBodyViewUpdated] BodySkillFXController is null");

        SetFrenemyLayer();
    }

    private void HandleSelectedArtikulChanged(int obj)
    {
        if (BodyView != null && CurrentType == BodyType.Human)
        {
            BodyView.UpdateSetSelectedArtikul();
            BodyView.Load();
        }
    }

    private void HandleSkinChanged(int obj)
    {
        if (BodyView != null && CurrentType == BodyType.Human)
            BodyView.Load();
    }

    private void HandleSkillEffectsReceiving(int[] skillIds)
    {
        skillFXController.SetSkillsFX(skillIds);
    }

    private void HandleHandItemUpdated(int obj)
    {
        if (CurrentType == BodyType.Human)
            ProjectileContainerUpdated.SafeInvoke();
    }
    #endregion

    void Load()
    {
        if (!model_.visibility.Visible)
        {
            return;
        }

        if(BodyView != null)
        {
            if(BodyView.Type == model_.BodyType)
            {
                return; // view is already loaded
            }
            else
            {
                previousBodyView_ = BodyView; // to be disposed in HandleBodyViewUpdated after swith new body type is loaded
            }
        }
       
        // Each new view gets a fresh skill-effect controller. The remove-then-add pair leaves the
        // skill handler attached exactly once, however many times Load runs.
        skillFXController = new BodySkillFXController();
        model_.OnSkillEffectsReceived -= HandleSkillEffectsReceiving;
        model_.OnSkillEffectsReceived += HandleSkillEffectsReceiving;
        
        switch (model_.BodyType)
        {
            case BodyType.Mob:
                BodyView = new MobBodyView();
                break;
            default:
                BodyView = new HumanBodyView();
                break;
        }

        BodyView.SetModel(model_);
        BodyView.Updated += HandleBodyViewUpdated;
        BodyView.HandItemUpdated += HandleHandItemUpdated;

        BodyView.UpdateSetSelectedArtikul();
        BodyView.Load();

        SetFrenemyLayer();
    }

    private void SetFrenemyLayer()
    {
        if (BodyView != null && model_ != null)
            BodyView.SetColliderLayer(model_.InMyPlayerTeam ? 15 : 14);
    }
}
