/*
 * Puts each editor control and value type from Zenvedex.UI next to its counterpart from
 * Zenvedex.nTier.VOps.Client and checks that the two behave alike. Most tests place the controls
 * on the form that VOpsClientTests.ShowAll or Screen.Show returns, then set text or values,
 * validate, and read back parsed dates, display strings, binding results or designer serialization
 * flags. Some tests replace process-wide state: Console.Out, the Logger system settings and the
 * static Init.ValidationList. Each puts that state back in a finally block, so those restores must
 * stay even when an assertion fails. The small nested classes give the tests access to protected
 * members they need to reach.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors.Registrator;
using Xunit;
using Zenvedex.Data;
using Zenvedex.Data.Types;
using Zenvedex.UI.Controls;
using Zenvedex.UI.Controls.GridCellEditors;
using Zenvedex.UI.Data;
using Zenvedex.UI.Tools;
using V = Zenvedex.nTier.VOps.Client.UI.Controls;
using VData = Zenvedex.nTier.VOps.Client.UI.Data;
using VTypes = Zenvedex.nTier.VOps.Client.Data.Types;
using PortZone = Zenvedex.UI.Controls.Initial.PortZone;
using ZvxComboBox = Zenvedex.UI.Controls.ComboBox;

namespace Zenvedex.Tests
{
    /// <summary>001's controls, editors and data, and their 004 twins, on the virtual screen.</summary>
    public class ZenvedexEditorTests
    {
        [Fact]
        public void LaycanDatesABareFromDayInTheToMonthAndIsValidOnlyForDates()
        {
            // Each Laycan is paired with its twin so that the same input can be checked on both
            // implementations.
            Laycan laycan = new Laycan();
            V.Laycan twin = new V.Laycan();
            using (Form form = VOpsClientTests.ShowAll(laycan, twin))
            {
                // The start has only a day, so its month and year come from the end. Both controls
                // must therefore give 5 Mar 2024, even though their end days (12 and 20) differ.
                laycan.Text = "5 - 12 Mar 2024";
                twin.Text = "5 - 20 Mar 2024";
                Assert.Equal(new DateTime(2024, 3, 5), laycan.LaycanFrom.Date);
                Assert.Equal(new DateTime(2024, 3, 5), twin.LaycanFrom.Date);
                // A January end keeps its month, and an end that does not parse is refused.
                laycan.Text = twin.Text = "5 - 20 Jan 2027";
                Assert.Equal(new[] { new DateTime(2027, 1, 20), new DateTime(2027, 1, 20) }, new[] { laycan.LaycanTo.Date, twin.LaycanTo.Date });
                laycan.Text = twin.Text = "5 - Foo";
                // After the refused assignment, both controls still hold the text from the January
                // case.
                Assert.Equal(new[] { "5 - 20 Jan 2027", "5 - 20 Jan 2027" }, new[] { laycan.Text, twin.Text });
                // Typing, unlike assigning Text, leaves the entry in place and only marks the
                // control invalid. Day 32 exists in no month, so neither control may report Valid.
                VOpsClientTests.Type(laycan, "32 Foo");
                VOpsClientTests.Type(twin, "32 Foo");
                Assert.False(laycan.Valid || twin.Valid);
                // A blank entry is treated as empty, not as a failed date. Only the first control
                // is checked for this.
                VOpsClientTests.Type(laycan, " ");
                Assert.True(laycan.IsEmpty);
            }
        }

        [Fact]
        public void ValuesShowTheirSignAndHashAsTheyCompare()
        {
            // A negative amount keeps its minus sign after the currency code, and a unit price is
            // joined to its unit by "per".
            Assert.Equal("USD -12.50 per MT", new MoneyValueUnit(new MoneyValue(-12.5m, "USD"), "MT").ToString());
            Assert.Equal("-2.75 WS", new RateValue(-2.75m, "WS").ToString());
            // This assertion relies on the current culture grouping thousands with a comma,
            // because the culture is not fixed here.
            Assert.Equal("USD -1,234.50", new VTypes.MoneyValue(-1234.5m, "USD").ToString());
            // HashSet.Contains looks up by hash first, so a value that is Equal but hashes
            // differently would not be found. The set holds one instance of each type, and the
            // matching array holds fresh instances of the same types.
            HashSet<object> set = new HashSet<object>
            {
                new MoneyValue(1.5m, "USD"), new MoneyValueUnit(new MoneyValue(2m, "USD"), "MT"), new RateValue(3m, "WS"),
                new LaytimeShincShexValue { Type = "SHEX", DayFrom = "FRI" }, new PortZoneValue("Z1", "Hamburg"), new ListItem("none", null),
                new VTypes.MoneyValue(4m, "EUR"), new VTypes.MoneyValueUnit(new VTypes.MoneyValue(5m, "EUR"), "BBL"), new Zenvedex.nTier.VOps.Client.UI.Tools.ListItem("a", 6),
            };
            // Each entry should match its counterpart by value rather than by text. For example,
            // 1.50m equals 1.5m despite the different decimal scale, "shex"/"Fri" should equal
            // "SHEX"/"FRI", and list items with different texts but the same value (null or 6)
            // should match.
            object[] equal =
            {
                new MoneyValue(1.50m, "USD"), new MoneyValueUnit(new MoneyValue(2.0m, "USD"), "MT"), new RateValue(3m, "WS"),
                new LaytimeShincShexValue { Type = "shex", DayFrom = "Fri" }, new PortZoneValue("Z1", "Hamburg"), new ListItem("other", null),
                new VTypes.MoneyValue(4.00m, "EUR"), new VTypes.MoneyValueUnit(new VTypes.MoneyValue(5m, "EUR"), "BBL"), new Zenvedex.nTier.VOps.Client.UI.Tools.ListItem("b", 6),
            };
            // Any value whose hash does not follow its equality would fail here, even if Equals
            // returns true.
            Assert.All(equal, value => Assert.Contains(value, set));
        }

        /// <summary>
        /// This is the child record type that the data-control and binding-source tests edit and
        /// create.
        /// </summary>
        public class TestCargo
        {
            public string Name { get; set; }
        }

        /// <summary>
        /// Cargo is reachable both as a field and through the list property and the add/remove
        /// methods. After CargoEditor.Merge, the binding source's AddNew grows this same list.
        /// </summary>
        public class TestShip
        {
            public readonly List<TestCargo> Cargo = new List<TestCargo>();
            public List<TestCargo> TestShipID_TestCargo_list { get { return Cargo; } }
            public void TestShipID_TestCargo_list_add(TestCargo cargo) { Cargo.Add(cargo); }
            public void TestShipID_TestCargo_list_remove(TestCargo cargo) { Cargo.Remove(cargo); }
        }

        /// <summary>
        /// This subclass records every object that ReadValues receives, so the test can see what
        /// the control read from its EditValue. EditValueObjectType tells the base class which
        /// child type it edits.
        /// </summary>
        private class CargoEditor : ZenvedexDataControl
        {
            public readonly List<object> Read = new List<object>();
            protected internal override Type EditValueObjectType { get { return typeof(TestCargo); } }
            protected override void ReadValues(object obj) { Read.Add(obj); }
            protected override void WriteValues(object obj) { }
            /// <summary>
            /// This exposes the base class's protected static MergeDataList&lt;TestCargo&gt; so the
            /// test can link a binding source to a parent.
            /// </summary>
            public static void Merge(object parent, BindingSource source) { MergeDataList<TestCargo>(parent, source); }
        }

        /// <summary>
        /// This is the same recording editor, built on the VOps client base class.
        /// </summary>
        private class VCargoEditor : VData.ZenvedexDataControl
        {
            public readonly List<object> Read = new List<object>();
            protected override Type EditValueObjectType { get { return typeof(TestCargo); } }
            protected override void ReadValues(object obj) { Read.Add(obj); }
            protected override void WriteValues(object obj) { }
        }

        [Fact]
        public void DataControlsGetTheListAndTheBindingSourceCreatesItems()
        {
            TestShip ship = new TestShip();
            ship.Cargo.Add(new TestCargo { Name = "Ore" });
            CargoEditor editor = new CargoEditor();
            VCargoEditor twin = new VCargoEditor();
            using (Form form = VOpsClientTests.ShowAll(editor, twin))
            {
                // A TestShip is the edit value, but the editor is declared for TestCargo. The
                // assertions below expect ReadValues to receive the ship's cargo list itself,
                // exactly once.
                editor.EditValue = ship;
                twin.EditValue = ship;
                Assert.Same(ship.Cargo, Assert.Single(editor.Read));
                Assert.Same(ship.Cargo, Assert.Single(twin.Read));
            }

            // The source is typed by TestCargo, so AddNew must create TestCargo objects.
            ZenvedexBindingSource source = new ZenvedexBindingSource { DataSource = typeof(TestCargo) };
            CargoEditor.Merge(ship, source);
            // After the merge with the ship, the new item joins ship.Cargo. That is why the count
            // goes from 1 ("Ore") to 2.
            Assert.IsType<TestCargo>(source.AddNew());
            Assert.Equal(2, ship.Cargo.Count);
            // Merged again with no parent, the source no longer adds to the earlier one.
            CargoEditor.Merge(null, source);
            source.AddNew();
            Assert.Equal(2, ship.Cargo.Count);
            // A source bound to a plain empty list also creates TestCargo items, with no merge
            // involved.
            Assert.IsType<TestCargo>(new ZenvedexBindingSource { DataSource = new List<TestCargo>() }.AddNew());
        }

        private class TypedCombo : ZvxComboBox
        {
            /// <summary>
            /// This exposes the protected OnKeyUp, so the test can send a key release as if it had
            /// been typed.
            /// </summary>
            public void Up(Keys key) { OnKeyUp(new KeyEventArgs(key)); }
        }

        private class VTypedCombo : V.ComboBox
        {
            public void Up(Keys key) { OnKeyUp(new KeyEventArgs(key)); }
        }

        [Fact]
        public void CombosFindTheEndsOfTheirListAndKeepTheCaretWhileSearching()
        {
            // Both combos validate against their lists. Each list's first and last items are used,
            // so any error at either end of the search would show.
            TypedCombo fruit = new TypedCombo { ValidateAgainstList = true };
            foreach (string item in new[] { "Apple", "Banana", "Cherry" }) fruit.Items.Add(item);
            VTypedCombo code = new VTypedCombo { ValidateAgainstList = true };
            foreach (string item in new[] { "Alpha", "Bravo", "Charlie", "Delta", "Echo" }) code.Items.Add(item);
            using (Form form = VOpsClientTests.ShowAll(fruit, code))
            {
                foreach (string text in new[] { "apple", "cherry" })
                {
                    // Lowercase text must still match "Apple" and "Cherry". The second combo gets
                    // the matching ends of its own list, "alpha" and "echo".
                    fruit.Text = text;
                    code.Text = text == "apple" ? "alpha" : "echo";
                    form.ValidateChildren(ValidationConstraints.None);
                    Assert.True(fruit.Valid && code.Valid, text);
                }

                // Console output is captured so the test can check that the incremental search
                // writes nothing to it.
                StringWriter console = new StringWriter();
                TextWriter saved = Console.Out;
                Console.SetOut(console);
                try
                {
                    // "Bna" is a prefix of no item. The caret is set to 2 and a key release is
                    // sent, so the search has to run without moving the caret.
                    VOpsClientTests.Type(fruit, "Bna");
                    fruit.SelectionStart = 2;
                    fruit.Up(Keys.N);
                    VOpsClientTests.Type(code, "Ehc");
                    code.SelectionStart = 2;
                    code.Up(Keys.H);
                }
                finally
                {
                    // Console.Out is restored in finally, so later tests keep writing to the real
                    // console even if typing throws.
                    Console.SetOut(saved);
                }
                Assert.Equal(new[] { 2, 2 }, new[] { fruit.SelectionStart, code.SelectionStart });
                Assert.Equal("", console.ToString());
            }
        }

        [Fact]
        public void LogReportsKeepOnlyTheEntriesOfTheDatesAndTypesAskedFor()
        {
            Zenvedex.Config.IConfigWrapper config = Zenvedex.Config.ConfigWrapperFactory.CreateConfigWrapper();
            string[] names = { "FileOutputFolder", "LogOutputFlags" };
            // The Logger settings this test changes are saved first and written back in the
            // finally block.
            Dictionary<string, string> saved = names.ToDictionary(n => n, n => config.GetSystemSetting("Logger", n));
            using (TempFolder folder = new TempFolder())
            {
                config.SetSystemSetting("Logger", "FileOutputFolder", folder.Path);
                // The output flags value is copied as it stands from the logging test in
                // ZenvedexLibraryTests.
                config.SetSystemSetting("Logger", "LogOutputFlags", "4");
                try
                {
                    // The file has four entries: a January Debug, a March Error, a March Warning
                    // and a June Error.
                    File.WriteAllText(folder.File("Test.log.xml"), "<Test><e DateTime=\"2024-01-10T10:00:00\" LogType=\"Debug\" Message=\"jan\"/>"
                        + "<e DateTime=\"2024-03-10T10:00:00\" LogType=\"Error\" Message=\"mar\"/><e DateTime=\"2024-03-12T10:00:00\" LogType=\"Warning\" Message=\"mar warning\"/>"
                        + "<e DateTime=\"2024-06-10T10:00:00\" LogType=\"Error\" Message=\"jun\"/></Test>");
                    Zenvedex.Logging.DefaultLogReport report = new Zenvedex.Logging.DefaultLogReport();
                    // A March range with only the Error type keeps just "mar". The warning drops
                    // out by type, and the January and June entries drop out by date.
                    report.RunReport(new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), (uint)Zenvedex.Logging.LogType.Error);
                    Assert.Equal(new[] { "mar" }, report.LogItems.Select(i => i.Message));
                    Zenvedex.nTier.VOps.Client.Logging.DefaultLogReport twin = new Zenvedex.nTier.VOps.Client.Logging.DefaultLogReport();
                    twin.RunReport(new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), (uint)Zenvedex.Logging.LogType.Error);
                    Assert.Equal(new[] { "mar" }, twin.LogItems.Select(i => i.Message));
                }
                finally
                {
                    foreach (KeyValuePair<string, string> setting in saved)
                    {
                        config.SetSystemSetting("Logger", setting.Key, setting.Value);
                    }
                }
            }
        }

        [Fact]
        public void CodedComboCellShowsItsTextOnceTheListIsFilled()
        {
            // With UseCodedEditValue, the edit value is a code that the cell must decode through
            // the combo's lookup.
            RepositoryItemComboEditor item = new RepositoryItemComboEditor { UseCodedEditValue = true };
            ComboEditor editor = (ComboEditor)item.CreateEditor();
            // The view info comes from the editor registration under the item's EditorTypeName, so
            // it is separate from the editor instance created above.
            DevExpress.XtraEditors.ViewInfo.BaseEditViewInfo view = EditorRegistrationInfo.Default.Editors[item.EditorTypeName].CreateViewInfo(item);
            view.EditValue = "USD";
            // Before any lookup exists, the code "USD" decodes to an empty display text.
            Assert.Equal("", view.DisplayText);
            Lookup currencies = new Lookup { CodeDecodeList = new NameValueCollection { { "USD", "US Dollar" } } };
            // Reflection puts a one-entry code/decode list into the private "lookup" field of the
            // single ZvxComboBox inside the editor. Renaming that field makes GetField return null
            // and this line throw.
            typeof(ZvxComboBox).GetField("lookup", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Screen.All<ZvxComboBox>(editor).Single(), currencies);
            // CreateEditor is called again after the lookup is filled. Only then is the decoded
            // "US Dollar" expected on the view.
            item.CreateEditor();
            Assert.Equal("US Dollar", view.DisplayText);
        }

        [Fact]
        public void GridEditorsGiveTheirPartsTextsAndReadBackAPortWithoutZone()
        {
            Zenvedex.UI.Controls.Range range = new Zenvedex.UI.Controls.Range { MinRange = 1, MaxRange = 3, RangeUnit = "MT" };
            Variance variance = new Variance { Var = 5, VarTerms = "MOLOO" };
            PortZone port = new PortZone { Position = "Hamburg", Zone = "" };
            V.Initial.PortZone twin = new V.Initial.PortZone { Position = "Hamburg", Zone = "" };
            using (Form form = VOpsClientTests.ShowAll(range, variance, port, twin))
            {
                // VarType is set only after the controls are shown, before the grid value is read.
                variance.VarType = Variance.LookupRef.Tonnage;
                // The bounds print with three decimals and are followed by the unit. For example,
                // 1 becomes "1.000".
                Assert.Equal("1.000 3.000 MT", range.C1EditorGetValue());
                // The variance text has a double space between the amount and the terms.
                Assert.Equal("5  MOLOO", variance.C1EditorGetValue());
                Assert.False(variance.IsEmpty);
                // A port whose Zone is "" is written to the grid value and read back, and it must
                // keep its position "Hamburg".
                port.C1EditorInitialize(port.C1EditorGetValue(), null);
                twin.C1EditorInitialize(twin.C1EditorGetValue(), null);
                Assert.Equal(new[] { "Hamburg", "Hamburg" }, new[] { port.Position, twin.Position });
                Assert.Equal(-1, range.FieldSize);
                // A designer writes EmptyAllowed only where it differs from the default it is told of.
                port.EmptyAllowed = twin.EmptyAllowed = true;
                Assert.True(System.ComponentModel.TypeDescriptor.GetProperties(port)["EmptyAllowed"].ShouldSerializeValue(port));
                Assert.True(System.ComponentModel.TypeDescriptor.GetProperties(twin)["EmptyAllowed"].ShouldSerializeValue(twin));
                // All three flags are set to true here, and each property descriptor must then
                // report that the value needs serializing.
                range.EmptyAllowed = variance.EmptyAllowed = port.ValidateForZoneRequired = true;
                Assert.True(System.ComponentModel.TypeDescriptor.GetProperties(range)["EmptyAllowed"].ShouldSerializeValue(range));
                Assert.True(System.ComponentModel.TypeDescriptor.GetProperties(variance)["EmptyAllowed"].ShouldSerializeValue(variance));
                Assert.True(System.ComponentModel.TypeDescriptor.GetProperties(port)["ValidateForZoneRequired"].ShouldSerializeValue(port));
            }
        }

        [Fact]
        public void MonthPeriodsTakeTheYearOfTheElevenMonthCalendar()
        {
            OpenDateRange range = new OpenDateRange();
            using (Form form = Screen.Show(range))
            {
                // The helper types the text, validates the form, requires the entry to be valid
                // and returns the parsed start date.
                Func<string, DateTime> start = text =>
                {
                    range.InnerTextBox.Text = text;
                    form.ValidateChildren();
                    Assert.True(range.Valid, text);
                    return range.StartDate;
                };
                // The helper avoids the current month: it uses December in January and January
                // otherwise. Both forms of the period must land in the same year.
                string month = DateTime.Now.Month == 1 ? "DEC" : "JAN";
                Assert.Equal(start("1-10 " + month).Year, start("BEG " + month).Year);
                // For a range of month names, the start is the first month, February.
                Assert.Equal(2, start("FEB-MAR").Month);
            }
        }

        [Fact]
        public void MoneyUnitsKeepEmptyAllowedAndANullAmount()
        {
            // EmptyAllowed = false must survive construction on both money-unit controls.
            MoneyUnit price = new MoneyUnit { EmptyAllowed = false };
            V.MoneyUnit twin = new V.MoneyUnit { EmptyAllowed = false };
            Assert.False(price.EmptyAllowed || twin.EmptyAllowed);
            price.MoneyValueUnit = new MoneyValueUnit(new MoneyValue(2m, "USD"), "MT");
            Assert.Equal(price.MoneyValueUnit.ToString(), price.C1EditorGetValue());
            // Assigning null leaves a MoneyValue object in place whose Value is null, so reading
            // .Value does not throw.
            price.MoneyValue = null;
            Assert.Null(price.MoneyValue.Value);
        }

        [Fact]
        public void MandatoryEntriesOfSameNamedFieldsAreKeptApart()
        {
            ArrayList list = new ArrayList();
            // Init.ValidationList is static, so a fresh list is installed for this test and set
            // back to null in finally.
            Zenvedex.UI.Controls.Tools.Init.ValidationList = list;
            try
            {
                // Both Money controls keep the default Name, so their entries share a name.
                // Validating the filled one must not clear the empty one's mandatory entry.
                Money empty = new Money { EmptyAllowed = false };
                Money filled = new Money { EmptyAllowed = false, Value = 5 };
                using (Form form = VOpsClientTests.ShowAll(new System.Windows.Forms.TextBox(), empty, filled))
                {
                    form.ValidateChildren();
                    // The entry for the empty control is found by its Route, not by its name.
                    Assert.Contains(list.Cast<Zenvedex.Runtime.Tools.Validation>(), v => v.Route.Contains(empty));
                }
            }
            finally
            {
                Zenvedex.UI.Controls.Tools.Init.ValidationList = null;
            }
        }
    }
}
