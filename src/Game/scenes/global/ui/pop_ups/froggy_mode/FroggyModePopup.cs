/*
 * Shows one frog's growth progress, its qualities and its income per minute in a popup that slides
 * in and out with a tween. _Ready sizes the experience bar from the pack's growth time. A grown
 * frog gets its real quality labels and income at once. A growing frog subscribes to its
 * FrogTimers entry and shows "???" placeholders until FrogFullyGrown replaces them through
 * SetAdultValues. Once adult, a frog with an active breeding reuses the bar for breeding progress.
 * FrogSaveData must be assigned before the popup enters the tree, since _Ready and the exit-tree
 * cleanup both read it.
 */
using System.Collections.Generic;
using System.Linq;
using Game.data;
using Godot;
using GodotUtilities;
using BrasaRenGodotUtilities;

namespace Game.scenes.global.ui.pop_ups.froggy_mode;

public partial class FroggyModePopup : MarginContainer
{
    [Node] private Button BackButton;
    [Node] private ProgressBar ExperienceBar;
    [Node] private RichTextLabel ExperienceText;
    [Node] private RichTextLabel FrogName;
    [Node] private RichTextLabel FrogIncomePerMinute;
    [Node] private VBoxContainer FrogStatContainer;
    public FrogSaveData FrogSaveData;
    private PackedScene QualityBonusScene = ResourceLoader.Load<PackedScene>("res://scenes/global/ui/pop-ups/froggy-mode/FroggyModeFrogQuality.tscn");
    /// <summary>
    /// True only while the breeding handlers are attached, so exit-tree cleanup detaches them only
    /// then; BreedingCompleted sets it back to false.
    /// </summary>
    private bool BreedingTimerSet = false;
    /// <summary>
    /// Keeps the placeholder labels so SetAdultValues can remove them once the frog is grown.
    /// </summary>
    private List<RichTextLabel> BabyQualities = new List<RichTextLabel>();
    private Tween Tween;
	
	[Node] protected PanelContainer Background;
	[Node] protected MarginContainer TweenContainer;

	public override void _Notification(int what)
	{
		if (what == NotificationSceneInstantiated)
		{
			// Scene-instantiated arrives before _Ready, so the [Node] fields are wired before
			// _Ready reads them.
			this.WireNodes();
			BackButton.ButtonUp += BackButtonPressed;
		}
		else if (what == NotificationExitTree)
		{
			// The frog's timer entry may be gone from the dictionary by now, so unsubscribing is
			// guarded.
			if (GlobalFrogManager.FrogTimers.ContainsKey(FrogSaveData.Id))
			{
				GlobalFrogManager.FrogTimers[FrogSaveData.Id].TimeComplete -= FrogFullyGrown;
				GlobalFrogManager.FrogTimers[FrogSaveData.Id].ElapsedTime -= ElapsedTime;
			}

			if (BreedingTimerSet)
			{
				BreedingTimer breedingTimer = GlobalFrogManager.BreedingTimers[FrogSaveData.BreedingId];
				breedingTimer.TimeComplete -= BreedingCompleted;
				breedingTimer.ElapsedTime -= BreedingElapsedTime;
			}
		}
	}

	public override void _Ready()
	{
		// The full growth time from the frog's pack becomes the bar maximum, against which
		// ElapsedTime reports progress.
		ExperienceBar.MaxValue = GlobalDataManager.ShopFrogPackDataRaw[FrogSaveData.PackPurchasedFrom].GetGrowthTime(FrogSaveData);
		if (FrogSaveData.TimeLeftUntilGrown <= 0)
		{
			SetAdultValues();
		}
		else
		{
			SetFrogName();
			GlobalFrogManager.FrogTimers[FrogSaveData.Id].TimeComplete += FrogFullyGrown;
			GlobalFrogManager.FrogTimers[FrogSaveData.Id].ElapsedTime += ElapsedTime;
			// Pending qualities show their stat type and colour but hide the value; with none
			// pending, a single bare "???" line is shown instead.
			if (FrogSaveData.PendingQualities.Count > 0)
			{
				foreach (FrogSaveQuality frogSaveQuality in FrogSaveData.PendingQualities)
				{
					RichTextLabel frogQualityText = QualityBonusScene.Instantiate<RichTextLabel>();
					frogQualityText.Text = "[center]???[/center]";
					QualityStatData qualityStatData = GlobalDataManager.QualityStatDataRaw[frogSaveQuality.QualityType];
					QualityData qualityData = GlobalDataManager.QualityDataRaw[frogSaveQuality.QualityId];
					frogQualityText.Modulate = qualityData.Color * 1.2f;

					if (qualityStatData.IsCurrency)
					{
						frogQualityText.Text = "[center]+$??? " + qualityStatData.Name + "[/center]";
					}
					else if (qualityStatData.IsPercent)
					{
						frogQualityText.Text = "[center]+???% " + qualityStatData.Name + "[/center]";
					}
					else
					{
						frogQualityText.Text = "[center]+??? " + qualityStatData.Name + "[/center]";
					}

					FrogStatContainer.AddChild(frogQualityText);
					BabyQualities.Add(frogQualityText);
				}
			}
			else
			{
				RichTextLabel frogQualityText = QualityBonusScene.Instantiate<RichTextLabel>();
				frogQualityText.Text = "[center]???[/center]";
				FrogStatContainer.AddChild(frogQualityText);
				BabyQualities.Add(frogQualityText);
			}
		}
		
		StartDisplay();
	}

	private void ElapsedTime(int time)
	{
		// Time is used directly as xp; for example, 30 with a maximum of 120 shows a quarter-full
		// bar and "30/120 xp" in the display format.
		ExperienceBar.Value = time;
		ExperienceText.Text = "[center]" + GlobalDoubleFormatter.DisplayFormat(time) + "/" + GlobalDoubleFormatter.DisplayFormat(ExperienceBar.MaxValue) + " xp[/center]";
	}

	private async void FrogFullyGrown(FrogSaveData saveData)
	{
		// Handlers come off first so no further ticks arrive, then the rebuild waits for the next
		// process frame.
		GlobalFrogManager.FrogTimers[FrogSaveData.Id].TimeComplete -= FrogFullyGrown;
		GlobalFrogManager.FrogTimers[FrogSaveData.Id].ElapsedTime -= ElapsedTime;
		await ToSignal(GetTree(), SceneTree.SignalName.ProcessFrame);
		SetAdultValues();
	}
	
	private void SetAdultValues()
	{
		if (BabyQualities.Count > 0)
		{
			// The labels are freed through a copied list and the list is then cleared, so a later
			// SetAdultValues call never touches freed labels.
			foreach (RichTextLabel qualityScene in BabyQualities.ToList())
			{
				qualityScene.QueueFree();
			}
			BabyQualities.Clear();
		}
		SetFrogName();
		foreach (FrogSaveQuality frogSaveQuality in FrogSaveData.Qualities)
		{
			QualityData qualityData = GlobalDataManager.QualityDataRaw[frogSaveQuality.QualityId];
			RichTextLabel frogQualityText = QualityBonusScene.Instantiate<RichTextLabel>();
			frogQualityText.Text = "[center]" + qualityData.Name + "[/center]";
			frogQualityText.Modulate = qualityData.Color * 1.2f;
			QualityStatData qualityStatData = GlobalDataManager.QualityStatDataRaw[frogSaveQuality.QualityType];
			if (qualityStatData.IsCurrency)
			{
				frogQualityText.Text = "[center]+$" + GlobalDoubleFormatter.DisplayFormat(frogSaveQuality.QualityValue) + " " + qualityStatData.Name + "[/center]";
			}
			else if (qualityStatData.IsPercent)
			{
				// Percent and plain values are truncated to int, while currency values go through
				// the double formatter.
				frogQualityText.Text = "[center]+" + (int)frogSaveQuality.QualityValue + "% " + qualityStatData.Name + "[/center]";
			}
			else
			{
				frogQualityText.Text = "[center]+" + (int)frogSaveQuality.QualityValue + " " + qualityStatData.Name + "[/center]";
			}

			FrogStatContainer.AddChild(frogQualityText);
		}

		// The base income is scaled by the FROG_INCOME stat as a percent; for example, a base of
		// 10 with a stat of 25 gives 10 × 1.25 = 12.5 per minute.
		FrogIncomePerMinute.Text = "[center]$" +
		                           GlobalDoubleFormatter.DisplayFormat(
			                           GlobalCurrentRunManager.GetIncomeOverTime(FrogSaveData) *
			                           (1 + GlobalCurrentRunManager.SaveData.Stats["FROG_INCOME"] / 100.0)) +
		                           " per minute[/center]";

		// An adult frog always shows a full bar at max/max xp.
		ExperienceBar.Value = ExperienceBar.MaxValue;
		ExperienceText.Text = "[center]" + GlobalDoubleFormatter.DisplayFormat(ExperienceBar.MaxValue) + "/" + GlobalDoubleFormatter.DisplayFormat(ExperienceBar.MaxValue) + " xp[/center]";
		ExperienceBar.Modulate = new Color("9bd4c3") * 1.1f;
		
		// With a live breeding, the same bar switches to breeding progress with its own maximum
		// and colour, and the xp text is hidden.
		if (!string.IsNullOrEmpty(FrogSaveData.BreedingId) && GlobalFrogManager.BreedingTimers.ContainsKey(FrogSaveData.BreedingId))
		{
			BreedingTimer breedingTimer = GlobalFrogManager.BreedingTimers[FrogSaveData.BreedingId];
			breedingTimer.TimeComplete += BreedingCompleted;
			breedingTimer.ElapsedTime += BreedingElapsedTime;
			BreedingTimerSet = true;
			ExperienceBar.MaxValue = GlobalCurrentRunManager.SaveData.Breedings[FrogSaveData.BreedingId].MaximumTime;
			ExperienceBar.Modulate = new Color("bd757e") * 1.1f;
			ExperienceText.Visible = false;
		}
	}

	private void BreedingElapsedTime(int time)
	{
		// The time argument is ignored; progress is read from save data as maximum minus
		// remaining, so a maximum of 300 with 120 left gives 180.
		ExperienceBar.Value = GlobalCurrentRunManager.SaveData.Breedings[FrogSaveData.BreedingId].MaximumTime -
		                      GlobalCurrentRunManager.SaveData.Breedings[FrogSaveData.BreedingId]
			                      .TimeLeftUntilCompleted;
	}

	private void BreedingCompleted(BreedingSaveData saveData)
	{
		BreedingTimer breedingTimer = GlobalFrogManager.BreedingTimers[FrogSaveData.BreedingId];
		breedingTimer.TimeComplete -= BreedingCompleted;
		breedingTimer.ElapsedTime -= BreedingElapsedTime;
		BreedingTimerSet = false;
		// The bar is filled to the breeding maximum when breeding ends; the handlers are already
		// detached.
		ExperienceBar.Value = GlobalCurrentRunManager.SaveData.Breedings[FrogSaveData.BreedingId].MaximumTime;
	}

	private void SetFrogName()
	{
		// A null entry in DiscoveredFrogs means the species is undiscovered, so the name stays
		// hidden.
		if (GlobalCurrentRunManager.SaveData.DiscoveredFrogs[FrogSaveData.FrogDataId] == null)
		{
			FrogName.Visible = false;
		}
		else
		{
			FrogName.Visible = true;
			FrogName.Text = "[center]" + GlobalDataManager.GetFrogDataFromFrogSave(FrogSaveData).Name + "[/center]";
		}
	}

	private void BackButtonPressed()
	{
		// Without a control component there is nothing to release, so the click is ignored and the
		// popup stays open.
		if (GlobalCurrentRunManager.CurrentControlledFrog.FrogControlComponent == null)
		{
			return;
		}

		BackButton.Visible = false;
		GlobalCurrentRunManager.UI.SpawnClickExplosionAtMouse(new Color(1, 1, 1, 1));
		GlobalCurrentRunManager.CurrentControlledFrog.ReleaseControl();
		StartDestroy();
	}

    protected void StartDisplay()
	{
		Tween = GlobalTweenFactory.Create();
		// The popup starts 700 above its resting margin and fully transparent, then fades in and
		// drops to zero at the same time.
		TweenContainer.AddThemeConstantOverride("margin_top", -700);
		TweenContainer.Modulate = new Color(1, 1, 1, 0);
		Tween.SetParallel();
		Tween.TweenProperty(TweenContainer, "modulate", new Color(1, 1, 1, 1), 0.3f);
		Tween.TweenProperty(TweenContainer, "theme_override_constants/margin_top", 0, 0.4f).SetTrans(Tween.TransitionType.Quart);
	}
	public void StartDestroy()
	{
		// The display tween is disposed first so it cannot keep animating against the exit tween.
		GlobalTweenFactory.DisposeProperly(Tween);
		Tween = GlobalTweenFactory.Create();
		Tween.SetParallel();
		Tween.TweenProperty(TweenContainer, "modulate", new Color(1, 1, 1, 0), 0.3f);
		Tween.TweenProperty(TweenContainer, "theme_override_constants/margin_top", -700, 0.4f).SetTrans(Tween.TransitionType.Quart);
		// Turning parallel off makes the Destroy callback run only after both exit animations
		// finish.
		Tween.SetParallel(false);
		Tween.TweenCallback(Callable.From(Destroy));
		// Closed is emitted right away, before the exit animation plays.
		EmitSignal(SignalName.Closed);
	}

	public void Destroy()
	{
		// Runs as the final step of the exit tween, disposing that tween before the node is queued
		// for freeing.
		GlobalTweenFactory.DisposeProperly(Tween);
		QueueFree();
	}

	[Signal]
	public delegate void ClosedEventHandler();
}
