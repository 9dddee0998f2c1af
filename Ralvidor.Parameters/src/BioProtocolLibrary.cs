/*
 * Keeps a library of protocols and can build a fixed set of them in code from a service
 * identifier. GenerateServiceItem maps each known identifier to a name, a thumbnail and its tests.
 * GetStandartTest turns a list of RangeParams into one test's channel setup and formula rules.
 * PostRescan asks for the alpha service item when the library holds no items, then sorts.
 * CompareItems and Compare decide whether two items match according to the requested rule flags.
 */
using System;
using System.Collections.Generic;
using Ralvidor.CommonData;

namespace Ralvidor.Parameters
{
    /// <summary>
    ///  библиотека протоколов бимодуляции
    /// </summary>
    public class BioProtocolLibrary : LibraryBase<BioProtocol>
    {
        /// <summary>
        ///  Версия каталога
        /// </summary>
        public BioProtocolLibrary() 
        {
            Version = 100;
            DefaultThumbnailName = "Bio_05_32";
            CommandID = LibraryCommandID.Command_UserData;
        }

        /// <summary>
        /// Service identifiers accepted by GenerateServiceItem; each case label there uses one of
        /// these six, and any other string matches no case.
        /// </summary>
        public const string BioProtocolAlpha = @"alpha";
        public const string BioProtocolBeta = @"beta";
        public const string BioProtocolTheta = @"theta";
        public const string BioProtocolDelta = @"delta";
        public const string BioProtocolTest = @"test";
        public const string BioProtocolDefault = @"default";

        /// <summary>
        /// Returns false without sorting when no base path is set or the library is disabled.
        /// Otherwise it may request the alpha item, sorts with the given mode and returns true.
        /// </summary>
        public override bool PostRescan(LibrarySortMode SortMode)
        {
            if (string.IsNullOrEmpty(this.BaseLibraryPath))
                return false;

            if (!Enabled)
                return false;
            
            // Only an empty item list triggers the alpha request; a library that already has items
            // is just sorted.
            if (this.itemlist.Count == 0)
            {
                // программная инициализация протокола
                GetServiceItem(BioProtocolAlpha, true, true, true);
            }

            SortItems(true, SortMode);
            return true;
        }


        /// <summary>
        /// Builds a fresh protocol for one service identifier. Each known case sets Name (the
        /// identifier itself, except for test), a thumbnail and a new TestList. Default gets an
        /// empty TestList, and the other four cases each get exactly one test built from their
        /// range list. An unknown identifier matches no case, so the protocol is returned as its
        /// constructor left it.
        /// </summary>
        public override BioProtocol GenerateServiceItem(string ServiceID)
        {
            BioProtocol result = new BioProtocol();

            switch (ServiceID)
            {
                case BioProtocolTest:
                    {
                        result.Parameters.Name = @"TESTTTTTT";
                        result.Parameters.Thumbnail = @"Bio_00_32";

                        result.TestList = new List<BioProtocolTest>();

                        // One range from 0.5 to 55; Dir -1 is not 1, so GetStandartTest makes this
                        // a RoleDown rule.
                        var rp = new List<RangeParams>();
                        rp.Add(new RangeParams(0.5f, 55, -1));

                        var New = GetStandartTest(rp);
                        result.TestList.Add(New);
                    }
                    break;

                case BioProtocolDelta:
                    {
                        result.Parameters.Name = ServiceID;
                        result.Parameters.Thumbnail = @"Bio_04_32";

                        result.TestList = new List<BioProtocolTest>();

                        var rp = new List<RangeParams>();
                        rp.Add(new RangeParams(0.7f, 4, -1));

                        var New = GetStandartTest(rp);
                        result.TestList.Add(New);
                    }
                    break;

                case BioProtocolTheta:
                    {
                        result.Parameters.Name = ServiceID;
                        result.Parameters.Thumbnail = @"Bio_03_32";

                        result.TestList = new List<BioProtocolTest>();

                        var rp = new List<RangeParams>();
                        // Two ranges in one formula, in this order: Dir 1 gives RoleUp for 4.7 to
                        // 12.9, and Dir 0 gives RoleDown for 12.7 to 16.9. Both rules refer to
                        // channel 1.
                        rp.Add(new RangeParams(4.7f, 12.9f, 1));
                        rp.Add(new RangeParams(12.7f, 16.9f, 0));

                        var New = GetStandartTest(rp);
                        result.TestList.Add(New);
                    }
                    break;

                case BioProtocolAlpha:
                    {
                        result.Parameters.Name = ServiceID;
                        result.Parameters.Thumbnail = @"Bio_01_32";

                        result.TestList = new List<BioProtocolTest>();

                        var rp = new List<RangeParams>();
                        rp.Add(new RangeParams(8.2f, 13, 1));

                        var New = GetStandartTest(rp);
                        result.TestList.Add(New);

                    }
                    break;

                case BioProtocolBeta:
                    {
                        result.Parameters.Name = ServiceID;
                        result.Parameters.Thumbnail = @"Bio_02_32";

                        result.TestList = new List<BioProtocolTest>();

                        var rp = new List<RangeParams>();
                        rp.Add(new RangeParams(12.7f, 26.9f, 1));

                        var New = GetStandartTest(rp);
                        result.TestList.Add(New);
                    }
                    break;

                case BioProtocolDefault:
                    {
                        result.Parameters.Name = ServiceID;
                        result.Parameters.Thumbnail = @"Bio_01_00";

                        // Default carries no tests at all, unlike the other cases.
                        result.TestList = new List<BioProtocolTest>();
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Input triple for GetStandartTest: From and To become a formula rule's range, and Dir
        /// picks its role, where only the value 1 means up.
        /// </summary>
        private struct RangeParams
        {
            public RangeParams(float From, float To, int Dir)
            {
                this.From = From;
                this.To = To;
                this.Dir = Dir;
            }

            public float From;
            public float To;
            public int Dir;
        }

        /// <summary>
        /// Builds one test with a single channel config for channel ID 1, holding one AddAll
        /// appointment. It adds a formula with one enabled rule per list entry, each tied to that
        /// same channel ID. Rules keep the list's order, and an empty list yields a formula with no
        /// items.
        /// </summary>
        private BioProtocolTest GetStandartTest(List<RangeParams> list)
        {
            BioProtocolTest New = new BioProtocolTest();
            // Shared by the channel config and every formula item, so that each rule refers to the
            // configured channel.
            var ChID = 1;

            // Создаем конфигурацию по умолчанию
            New.ChannelConfigList = new List<BioTestChannelConfig>();            
            var conf = new Ralvidor.CommonData.BioTestChannelConfig(ChID);
            conf.chapList = new List<Ralvidor.CommonData.ChannelAppointment>();
            conf.chapList.Add(new Ralvidor.CommonData.ChannelAppointment(ChannelAppointmentMode.AddAll));
            New.ChannelConfigList.Add(conf);
            
            // создаем формулу
            New.Formula = new Ralvidor.CommonData.BioTestFormula();
            New.Formula.Items = new List<Ralvidor.CommonData.BioTestFormulaItem>();
            foreach (var dfg in list)
            {
                // создаем правило
                var Item = new BioTestFormulaItem(ChID);
                Item.EnabledState = 1;
                Item.RangeFrom = dfg.From;
                Item.RangeTo = dfg.To;
                // Any Dir other than 1, such as 0 or -1, maps to RoleDown.
                Item.Role = dfg.Dir == 1 ? FormulaItemRole.RoleUp : FormulaItemRole.RoleDown;

                New.Formula.Items.Add(Item);
            }

            return New;
        }

        /// <summary>
        /// Casts both items to BioProtocol and defers to Compare; an item of another type becomes
        /// null after the cast.
        /// </summary>
        public override bool CompareItems(LibraryItem item1, LibraryItem item2, ItemCompareRules rules)
        {
            var f1 = item1 as BioProtocol;
            var f2 = item2 as BioProtocol;
            return Compare(f1, f2, rules);
        }

        /// <summary>
        /// Checks the name rule first through BioProtocol.Compare and returns false at once on a
        /// mismatch. If none of ID, PTI or Other is requested, the result is true once the name
        /// check has passed or been skipped. Otherwise CompareItemParameters decides. For example,
        /// rules = Name returns p1.Compare's answer. Rules = Name|ID needs the name check to pass
        /// and then returns CompareItemParameters. Rules = ID skips the name check entirely.
        /// </summary>
        public bool Compare(BioProtocol p1, BioProtocol p2, ItemCompareRules rules)
        {
            if ((rules & ItemCompareRules.Name) > 0)
            {
                var result = p1.Compare(p2, rules);
                if (!result)
                    return false;
            }

            // если нас не интересуют остальные поля - возвращаем полносвязь
            if ((rules & (ItemCompareRules.ID | ItemCompareRules.PTI | ItemCompareRules.Other)) <= 0)
                // никаких параметров не указано
                return true;

            return CompareItemParameters(p1, p2, rules);
        }

    }
}
