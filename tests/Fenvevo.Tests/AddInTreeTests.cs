using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using System.Xml;
using ICSharpCode.Core;
using Xunit;

namespace Fenvevo.Tests
{
	/// <summary>
	/// Rules of the add-in tree stand-in (stubs/ICSharpCode.Core) that src relies on.
	/// </summary>
	public class AddInTreeTests
	{
		#region Add-in under test

		private const string AddInXml = @"<AddIn name='RuleTests'>
  <Runtime>
    <Import assembly='Fenvevo.Tests.dll'>
      <Doozer id='RuleItem' class='Fenvevo.Tests.RuleItemDoozer'/>
      <Doozer id='RuleCodon' class='Fenvevo.Tests.RuleCodonDoozer'/>
      <ConditionEvaluator id='RuleFlag' class='Fenvevo.Tests.RuleFlagEvaluator'/>
    </Import>
  </Runtime>
  <Path name='/Tests/Items'>
    <RuleItem id='a'/>
    <RuleItem id='none' makeNull='true'/>
    <Condition name='RuleFlag' ok='false'><RuleItem id='excluded'/></Condition>
    <Condition name='RuleFlag' ok='false' action='Disable'><RuleItem id='disabled'/></Condition>
    <Condition name='RuleFlag' ok='true'><RuleItem id='kept'/></Condition>
    <RuleItem id='parent'><RuleItem id='child'/></RuleItem>
  </Path>
  <Path name='/Tests/Actions'>
    <Condition name='RuleFlag' ok='true'><RuleCodon id='Nothing'/></Condition>
    <Condition name='RuleFlag' ok='false'><RuleCodon id='Exclude'/></Condition>
    <Condition name='RuleFlag' ok='false' action='Disable'><RuleCodon id='Disable'/></Condition>
    <Condition name='RuleFlag' ok='false' set='Disable'><RuleCodon id='SetByEvaluator'/></Condition>
    <Condition name='RuleFlag' ok='false'>
      <Condition name='RuleFlag' ok='false' action='Disable'><RuleCodon id='AnyDisable'/></Condition>
    </Condition>
  </Path>
</AddIn>";

		private static readonly Lazy<AddIn> ruleAddIn = new Lazy<AddIn>(() =>
		{
			string dir = Path.Combine(Path.GetTempPath(), "fenvevo-addin-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, "Rules.addin"), AddInXml);
			new CoreStartup("FenvevoTests").AddAddInsFromDirectory(dir);
			Directory.Delete(dir, true);
			return AddInTree.AddIns.Single(a => a.Name == "RuleTests");
		});

		#endregion

		#region Tree

		[Fact]
		public void BuildItems_FindsDoozerByName_SkipsFailedConditionsAndNulls()
		{
			AddIn addIn = ruleAddIn.Value;
			Assert.Equal(new[] { "a", "kept", "parent(child)" }, AddInTree.BuildItems<string>("/Tests/Items", null, true));
			Assert.Empty(AddInTree.BuildItems("/Tests/Missing", null, false));
			Assert.Throws<TreeNodeNotFoundException>(() => AddInTree.GetTreeNode("/Tests/Missing"));
		}

		[Fact]
		public void GetFailedAction_FollowsConditionsAndEvaluators()
		{
			AddIn addIn = ruleAddIn.Value;
			foreach (Codon codon in AddInTree.BuildItems<Codon>("/Tests/Actions", null, true))
			{
				string expected = codon.Id == "SetByEvaluator" || codon.Id == "AnyDisable" ? "Disable" : codon.Id;
				Assert.Equal(expected, codon.GetFailedAction(null).ToString());
			}
		}

		[Fact]
		public void CreateObject_MakesNewInternalInstancesOrNull()
		{
			AddIn addIn = ruleAddIn.Value;
			object first = addIn.CreateObject("Fenvevo.Tests.RuleItemDoozer");
			Assert.IsType<RuleItemDoozer>(first);
			Assert.NotSame(first, addIn.CreateObject("Fenvevo.Tests.RuleItemDoozer"));
			Assert.Null(addIn.CreateObject("Fenvevo.Tests.NoSuchClass"));
		}

		#endregion

		#region Properties and resources

		[Fact]
		public void Properties_RoundTripThroughXml_WithNestedBags()
		{
			Properties inner = new Properties();
			inner["name"] = "deep";
			Properties nested = new Properties();
			nested.Set("inner", inner);
			Properties root = new Properties();
			root.Set("count", 42);
			root.Set("flag", true);
			root.Set("state", FormWindowState.Maximized);
			root.Set("bounds", new Rectangle(1, 2, 3, 4));
			root.Set("nested", nested);
			Assert.Same(nested, root.Get("nested", new Properties()));

			StringWriter text = new StringWriter();
			using (XmlWriter writer = XmlWriter.Create(text))
			{
				writer.WriteStartElement("knvws");
				root.WriteProperties(writer);
				writer.WriteEndElement();
			}
			Properties read = new Properties();
			using (XmlReader reader = XmlReader.Create(new StringReader(text.ToString())))
			{
				reader.MoveToContent();
				read.ReadProperties(reader, "knvws");
			}

			Assert.Equal(new[] { "count", "flag", "state", "bounds", "nested" }, read.Elements);
			Assert.Equal(42, read.Get("count", 0));
			Assert.True(read.Get("flag", false));
			Assert.Equal(FormWindowState.Maximized, read.Get("state", FormWindowState.Normal));
			Assert.Equal(new Rectangle(1, 2, 3, 4), read.Get("bounds", Rectangle.Empty));
			Assert.Equal("deep", read.Get("nested", new Properties()).Get("inner", new Properties())["name"]);
			Assert.Null(read["missing"]);
			Assert.Equal(7, read.Get("missing", 7));
			Assert.Equal("7", read["missing"]);
		}

		[Fact]
		public void ResourceService_SearchesEveryManager_AndStringParserUsesIt()
		{
			ResourceService.RegisterNeutralStrings(new DictionaryResources("Rule.A", "rule.a", "Alpha"));
			ResourceService.RegisterNeutralStrings(new DictionaryResources("Rule.B", "rule.b", "Beta"));
			Assert.Equal("Alpha", ResourceService.GetString("rule.a"));
			Assert.Equal("Beta", ResourceService.GetString("rule.b"));
			Assert.Equal("rule.none", ResourceService.GetString("rule.none"));
			Assert.Equal("x Alpha, Beta ${y}", StringParser.Parse("x ${res:rule.a}, ${res:rule.b} ${y}"));
		}

		#endregion
	}

	#region Test types named by the add-in

	/// <summary>Builds the codon's id, "(children)" appended; null for makeNull="true".</summary>
	internal sealed class RuleItemDoozer : IDoozer
	{
		public bool HandleConditions
		{
			get { return false; }
		}

		public object BuildItem(object caller, Codon codon, System.Collections.ArrayList subItems)
		{
			if (codon.Properties["makeNull"] == "true")
			{
				return null;
			}
			return subItems.Count == 0 ? codon.Id : codon.Id + "(" + string.Join(",", subItems.ToArray()) + ")";
		}
	}

	/// <summary>Returns the codon itself, leaving conditions to the caller.</summary>
	internal sealed class RuleCodonDoozer : IDoozer
	{
		public bool HandleConditions
		{
			get { return true; }
		}

		public object BuildItem(object caller, Codon codon, System.Collections.ArrayList subItems)
		{
			return codon;
		}
	}

	/// <summary>Holds when ok="true"; a set attribute is written to the condition's Action.</summary>
	internal sealed class RuleFlagEvaluator : IConditionEvaluator
	{
		public bool IsValid(object caller, Condition condition)
		{
			if (condition.Properties.Contains("set"))
			{
				condition.Action = (ConditionFailedAction)Enum.Parse(typeof(ConditionFailedAction), condition.Properties["set"]);
			}
			return condition.Properties["ok"] == "true";
		}
	}

	/// <summary>A resource manager holding one string.</summary>
	internal sealed class DictionaryResources : ResourceManager
	{
		private readonly string key;
		private readonly string value;

		public DictionaryResources(string baseName, string key, string value)
			: base(baseName, typeof(DictionaryResources).Assembly)
		{
			this.key = key;
			this.value = value;
		}

		public override string GetString(string name, CultureInfo culture)
		{
			return name == key ? value : null;
		}
	}

	#endregion
}
