/*
 * Checks the game's rule helpers: Ability.CheckParam for known and unknown stats, plus the array
 * and transform extensions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests : Play
{
	[Fact]
	public void CheckParamByTableLinearOrUnknownStat()
	{
		Run("load Game");
		Ability ability = Ability.Instance;
		Assert.Equal(11, ability.CheckParam(0, 1));
		Assert.Equal(10, ability.CheckParam(0, -3));
		Assert.Equal(65, ability.CheckParam(2, 3), 3);
		Assert.Equal(0, ability.CheckParam(9, 1));
	}

	[Fact]
	public void RandomArrayContainsAndChilds()
	{
		// Nine picks from ten distinct values must all differ. Contains is expected to give false
		// for null even though the array holds a null.
		Assert.Equal(9, Enumerable.Range(0, 10).ToArray().RandomArray(9).Distinct().Count());
		Assert.False(new string[] { null, "a" }.Contains(null));
		Assert.True(new string[] { null, "a" }.Contains("a"));
		Assert.Equal(new[] { "Animal0", "Animal1", "Animal2" }, Obj("Shop").transform.Childs().Take(3).Select(t => t.name));
	}
}
