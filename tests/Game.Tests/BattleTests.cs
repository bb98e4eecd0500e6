using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
	public BattleTests() { World.Reset(); }

	// The pointer held down along the points (screen units), then let go.
	static void Draw(params float[] xy)
	{
		for (int i = 0; i < xy.Length; i += 2)
		{
			Input.mousePosition = new Vector3(300 + 100 * xy[i], 200 + 100 * xy[i + 1], 0);
			Input.SetMouseButton(0, true);
			EngineHost.Step();
		}
		Input.SetMouseButton(0, false);
		EngineHost.Step();
	}

	static CharacterBehavior UltimateReady()
	{
		CharacterBehavior player = World.Town();
		World.Quest();
		RSMagicCircle circle = Resources.Supply("Effect/CastFireSpecial").AddComponent<RSMagicCircle>();
		circle.effectSpawn = (GameObject)Resources.Load("Effect/Spark");
		circle.timeBetween = 0.5f;
		DataMagic.TemplateMagicActive inferno = DataMagic.Instance.activeMagic.First(m => m.magicName == "Inferno");
		inferno.isLearn = true;
		inferno.selectMagic = DataMagic.SelectMagic.SlotSpecial;
		player.mainStat.mp = 60;
		player.UpdateAttribute();
		player.RefilHPMP();
		player.burstGuage = 100;
		EngineHost.Step();
		Casting.Instance.Cast(4);
		EngineHost.Run(0.5f);
		Assert.True(Casting.Instance.drawSpell);
		Assert.True(VariableStatic.waitDrawGesture);
		return player;
	}

	[Fact]
	public void DrawingTheSpellsSymbolCompletesTheUltimate()
	{
		CharacterBehavior player = UltimateReady();
		Assert.Equal(30, player.summaryStat.mp);

		Draw(0, 0, 1, 0.1f, 2, 0, 3, 0.1f, 4, 0);
		Assert.False(Casting.Instance.drawSuccess);
		Draw(0, 0, 0.5f, 1, 1, 2, 1.5f, 1, 2, 0, 1, 0, 0, 0);
		Assert.True(Casting.Instance.drawSuccess);
		Assert.True(ControlDrawMagic.Instance.symbol[0].activeSelf);

		EngineHost.Run(1.1f);
		Assert.Equal(4, player.BehaviorState.CastType);
		Assert.Equal("Inferno", TextDamage.Instance.cText[0].text.text);
		Assert.True(VariableStatic.waitDrawGesture);
		EngineHost.Run(1.6f);
		Assert.False(VariableStatic.waitDrawGesture);
		Assert.False(player.BehaviorState.ActiveMagic);
	}

	[Fact]
	public void AnUltimateFailsWhenTheDrawingTimeRunsOut()
	{
		CharacterBehavior player = UltimateReady();
		Draw(0, 0, 2, 2);
		EngineHost.Run(10.2f);
		Assert.False(Casting.Instance.drawSuccess);
		Assert.Contains("SFX/Fail", Resources.Requests);
		Assert.False(Casting.Instance.repeatCast);
		Assert.Equal(0, player.BehaviorState.CastType);
		Assert.False(VariableStatic.waitDrawGesture);
		Assert.Equal(0, player.burstGuage);
	}
}
