/*
 * A confirmation popup that sells frogs in bulk. When the scene is instantiated it wires its child
 * nodes, takes over global input while remembering the previous handler, and hooks both back
 * buttons to close. On ready it binds the Yes button to one of three sell routines, chosen by the
 * All, Baby and Adult flags, and slides itself in. Each sell routine totals the gold for the frog
 * cards it accepts, sells those frogs, plays a sound, shows the gold change and then closes.
 * Closing restores the previous input handler, emits Closed and frees the node once the exit tween
 * ends.
 */
using System.Linq;
using Game.scenes.global.ui.pop_ups.frogs;
using Godot;
using GodotUtilities;
using BrasaRenGodotUtilities;


namespace Game.scenes.global.ui
{
    public partial class SellFrogsPopup : MarginContainer, IInputHandler
    {
#pragma warning disable 0649
        [Node] private Button                  BackButton;
        [Node] private Button                  YesButton;
        [Node] private Button                  NoBackButton;
        [Node] private RichTextLabel           FrogsBeingSoldText;
        /// <summary>
        /// Captured before this popup installs itself as the handler, and handed back in
        /// StartDestroy.
        /// </summary>
        private        IInputHandler           PreviousInputHandler;
        /// <summary>
        /// These flags are read by Populate during _Ready, so they must be set before the node
        /// enters the tree. If several are true, All wins, then Baby. If none is true, Yes has no
        /// handler.
        /// </summary>
        public         bool                    All;
        public         bool                    Adult;
        public         bool                    Baby;
        /// <summary>
        /// The single tween shared by the entry and exit animations; each one replaces it.
        /// </summary>
        private        Tween                   Tween;
        [Node] protected PanelContainer        Background;
        [Node] protected MarginContainer       TweenContainer;

        [Signal]
        public delegate void ClosedEventHandler();

        public override void _Notification(int what)
        {
            // This notification arrives after instancing and before _Ready, so the Node fields are
            // wired before Populate touches them.
            if (what == NotificationSceneInstantiated)
            {
                this.WireNodes();
                PreviousInputHandler = GlobalInputManager.InputHandler;
                GlobalInputManager.SetInputHandler(this);
                BackButton.ButtonUp   += BackButtonPressed;
                NoBackButton.ButtonUp += BackButtonPressed;
            }
        }

        public override void _Ready()
        {
            Populate();
            StartDisplay();
        }

        private void Populate()
        {
            if (All)
            {
                YesButton.ButtonUp += SellAll;
                FrogsBeingSoldText.Text = "You are about to sell [wave]all frogs[/wave], do you wish to continue?";
            }else if (Baby)
            {
                YesButton.ButtonUp += SellBabies;
                FrogsBeingSoldText.Text =
                    "You are about to sell [wave]all baby frogs[/wave], do you wish to continue?";
            }
            else if (Adult)
            {
                YesButton.ButtonUp += SellAdults;
                FrogsBeingSoldText.Text =
                    "You are about to sell [wave]all adult frogs[/wave], do you wish to continue?";
            }
        }

        private void SellAll()
        {
            YesPressed();
            double gold = 0;
            // The values are copied with ToList so the loop does not enumerate the live collection
            // while SellFrog runs.
            foreach (FrogCard card in GlobalFrogManager.FrogCards.Values.ToList())
            {
                // Locked frogs and frogs with a BreedingId are kept. A positive TimeLeftUntilGrown
                // marks a baby priced at BabySellPrice; zero or less is an adult at SellPrice. For
                // example, two babies at 5 and one adult at 20 give 30 gold.
                if (!card.Frog.FrogSaveData.Locked && card.Frog.FrogSaveData.BreedingId == null)
                {
                    if (card.Frog.FrogSaveData.TimeLeftUntilGrown > 0)
                    {
                        gold += card.Frog.FrogSaveData.BabySellPrice;
                    }
                    else
                    {
                        gold += card.Frog.FrogSaveData.SellPrice;
                    }

                     GlobalFrogManager.SellFrog(card.Frog.FrogSaveData);
                }
            }

            GlobalSoundManager.PlaySold();
            // The total is reported once for the whole batch, and is still reported when it is 0
            // because nothing qualified.
            GlobalPopupManager.CreateGoldAdjustmentEffect(gold);
            StartDestroy();
        }

        private void SellBabies()
        {
            YesPressed();
            double gold = 0;
            foreach (FrogCard card in GlobalFrogManager.FrogCards.Values.ToList())
            {
                // Only babies, meaning TimeLeftUntilGrown above zero, pass this filter, along with
                // the same lock and breeding checks.
                if (!card.Frog.FrogSaveData.Locked && card.Frog.FrogSaveData.TimeLeftUntilGrown > 0 && card.Frog.FrogSaveData.BreedingId == null)
                {
                    if (card.Frog.FrogSaveData.TimeLeftUntilGrown > 0)
                    {
                        gold += card.Frog.FrogSaveData.BabySellPrice;
                    }
                    else
                    {
                        gold += card.Frog.FrogSaveData.SellPrice;
                    }

                    GlobalFrogManager.SellFrog(card.Frog.FrogSaveData);
                }
            }

            GlobalSoundManager.PlaySold();
            GlobalPopupManager.CreateGoldAdjustmentEffect(gold);
            StartDestroy();
        }

        private void SellAdults()
        {
            YesPressed();
            double gold = 0;
            foreach (FrogCard card in GlobalFrogManager.FrogCards.Values.ToList())
            {
                // Adults are frogs whose TimeLeftUntilGrown is zero or negative.
                if (!card.Frog.FrogSaveData.Locked && card.Frog.FrogSaveData.TimeLeftUntilGrown <= 0 && card.Frog.FrogSaveData.BreedingId == null)
                {
                    if (card.Frog.FrogSaveData.TimeLeftUntilGrown > 0)
                    {
                        gold += card.Frog.FrogSaveData.BabySellPrice;
                    }
                    else
                    {
                        gold += card.Frog.FrogSaveData.SellPrice;
                    }

                    GlobalFrogManager.SellFrog(card.Frog.FrogSaveData);
                }
            }

            GlobalSoundManager.PlaySold();
            GlobalPopupManager.CreateGoldAdjustmentEffect(gold);
            StartDestroy();
        }
        private void YesPressed()
        {
            // Yes is disabled at once, so a second click cannot start another sale before the exit
            // animation disables everything.
            YesButton.Disabled = true;
            GlobalCurrentRunManager.UI.SpawnClickExplosionAtMouse(new Color(1, 1, 1, 1));
        }

        private void BackButtonPressed()
        {
            GlobalCurrentRunManager.UI.SpawnClickExplosionAtMouse(new Color(1, 1, 1, 1));
            StartDestroy();
        }

        public void HandleInputEvent(InputEvent input)
        {
            // Reads the Back action from the Input singleton rather than from the event. It closes
            // like the back buttons, but without the click effect.
            if (Input.IsActionJustReleased(InputEventType.Back.Value))
            {
                StartDestroy();
            }
        }

        protected void StartDisplay()
        {
            Tween = GlobalTweenFactory.Create();
            // The content starts pushed down by a 700 margin and fully transparent. The parallel
            // tweens then fade the background in over 0.5 s, fade the content in over 0.3 s, and
            // slide the margin to 0 over 0.4 s with quartic easing.
            TweenContainer.AddThemeConstantOverride("margin_top", 700);
            TweenContainer.Modulate = new Color(1, 1, 1, 0);
            Tween.SetParallel();

            Tween.TweenProperty(Background, "modulate",  new Color(1, 1, 1, 1), 0.5);
            Tween.TweenProperty(TweenContainer, "modulate",  new Color(1, 1, 1), 0.3f);
            Tween.TweenProperty(TweenContainer, "theme_override_constants/margin_top", 0, 0.4f)
                .SetTrans(Tween.TransitionType.Quart);
        }

        public void StartDestroy()
        {
            // The entry tween is disposed so it cannot keep animating against the exit tween.
            GlobalTweenFactory.DisposeProperly(Tween);
            // Buttons are disabled so no press can sell or close again while the exit animation runs.
            YesButton.Disabled = BackButton.Disabled = NoBackButton.Disabled = true;
            Tween = GlobalTweenFactory.Create();
            Tween.SetParallel();
            Tween.TweenProperty(Background, "modulate",  new Color(1, 1, 1, 0), 0.5);
            Tween.TweenProperty(TweenContainer, "modulate",  new Color(1, 1, 1, 0), 0.3f);
            Tween.TweenProperty(TweenContainer, "theme_override_constants/margin_top", 700, 0.4f)
                .SetTrans(Tween.TransitionType.Quart);
            // Turning parallel off makes the callback wait for the three tweens, so Destroy runs
            // after the longest one, about 0.5 s.
            Tween.SetParallel(false);
            Tween.TweenCallback(Callable.From(Destroy));
            // Input is handed back and Closed is emitted right away, not after the animation
            // finishes.
            GlobalInputManager.SetInputHandler(PreviousInputHandler);
            EmitSignal(SignalName.Closed);
        }

        public void Destroy()
        {
            // The tween is disposed before the node is queued for freeing.
            GlobalTweenFactory.DisposeProperly(Tween);
            QueueFree();
        }
    }
}
