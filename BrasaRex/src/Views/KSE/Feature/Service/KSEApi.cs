/*
 * Builds privilege banners and annual privilege detail records from literal values and the id
 * argument, creating new objects on every call, so callers can change what they get without
 * affecting later calls. Each banner category pairs a list method with a lookup by id: the annual
 * lookup repeats list ids 1 to 7 field for field, the flight lookup yields the same text as the
 * flight list for ids 1 to 4, and the airport lounge lookup matches its list only at id 4.
 * GetAnnualPrivilegeDetail returns a nested record of list blocks, table blocks and terms, in one
 * of two variants. The only shared state is two read-only image URL fields, and no method depends
 * on another having been called first.
 */
using System.Collections.Generic;
using BrasaRex.Views.RENVILIA.Feature.Model;
using System.Threading.Tasks;

namespace BrasaRex.Views.KSE.Feature.Service
{
    /// <summary>
    /// Holds no mutable state, so one instance can serve any number of calls in any order. None of
    /// the async methods contains an await, so each returned task has already completed when the
    /// method returns, with the result ready to read.
    /// </summary>
    public class KSEApi   
    {
        /// <summary>
        /// Read only by the fallback branch of GetAnnualPrivilegesByIdAsync, so only banners for
        /// ids outside 1 to 7 carry this image.
        /// </summary>
        private readonly string mockImg1 = "https://www.privileges.example/media/homeforcash-banner-02.jpg";
        /// <summary>
        /// Shared by every airport lounge and flight upgrade banner, including the generated ones,
        /// so all of those banners show the same image whatever their id.
        /// </summary>
        private readonly string mockImg2 = "https://www.privileges.example/media/bank-banner-02.jpg";

       

        /// <summary>
        /// Returns the annual privileges grouped into inner lists of 1, 4, 1 and 1 banners. Ids 1
        /// to 7 run across the groups and must match the cases in GetAnnualPrivilegesByIdAsync, so
        /// the list and the detail lookup show the same item.
        /// </summary>
        public async Task<List<List<PrivilegeBanner>>> GetAnnualPrivilegesAsync()
        {
            // The outer list has four groups, and the position of an id follows from the group
            // sizes 1, 4, 1 and 1. For example, id 5 sits at outer index 1, inner index 3, and id
            // 7 at outer index 3, inner index 0. Adding an entry to a group shifts the positions
            // of any later entries in that group but not their ids.
            return new List<List<PrivilegeBanner>>() { 
                new List<PrivilegeBanner>() 
                {
                    // Header is not assigned on any annual entry, unlike the airport lounge
                    // entries, so it keeps whatever value PrivilegeBanner gives it by default.
                    new PrivilegeBanner()
                    {                        
                        // Ids are literals, not positions, so the lookup's switch and this list
                        // are tied only by these numbers. A new entry needs a matching case there,
                        // or the lookup falls through to its generated banner for that id.
                        Id = 1,
                        Name = "Value Gold",
                        Detail = "Health Check Up Voucher",
                        ImageUrl = "https://www.privileges.example/media/health-checkup.aspx",
                    }           
                },
                new List<PrivilegeBanner>()
                {
                    new PrivilegeBanner()
                    {
                        // Name alone does not identify an entry here: ids 2 and 3 share a Name,
                        // and ids 3, 4 and 5 share a Detail. Only Id and ImageUrl differ across
                        // all four entries in this group.
                        Id = 2,
                        Name = "Dim Sum Lunch Buffet Voucher",
                        Detail = "Renaissance Bangkok Ratchaprasong Hotel",
                        ImageUrl = "https://www.privileges.example/media/dim-sum-lunch-buffet-voucher-renaissance-bangkok.aspx",
                    },
                    new PrivilegeBanner()
                    {
                        Id = 3,
                        Name = "Dim Sum Lunch Buffet Voucher",
                        Detail = "The Athenee Hotel",
                        ImageUrl = "https://www.privileges.example/media/dim-sum-lunch-buffet-voucher-the-athenee-hotel.aspx",
                    },
                    new PrivilegeBanner()
                    {
                        Id = 4,
                        Name = "International Lunch Buffet Voucher",
                        Detail = "The Athenee Hotel",
                        ImageUrl = "https://www.privileges.example/media/international-lunch-buffet-voucher-the-athenee-hotel.aspx",
                    },
                    new PrivilegeBanner()
                    {
                        Id = 5,
                        Name = "International Dinner Buffet Voucher",
                        Detail = "The Athenee Hotel",
                        ImageUrl = "https://www.privileges.example/media/international-dinner-buffet-voucher-the-athenee-hotel.aspx",
                    }
                },
                 new List<PrivilegeBanner>()
                {
                    new PrivilegeBanner()
                    {
                        // Detail is an empty string, not null, for this entry, and the same value
                        // is used in case 6 of the lookup.
                        Id = 6,
                        Name = "Limousine Service",
                        Detail = "",
                        ImageUrl = "https://www.privileges.example/media/limo.aspx",
                    },                 
                },
                 new List<PrivilegeBanner>()
                {
                    new PrivilegeBanner()
                    {
                        // This is the highest id in the list and the last case the lookup handles.
                        // An id of 8 or more gets the generated fallback there, not an entry from
                        // this list.
                        Id = 7,
                        Name = "Starbucks Gift Card",
                        Detail = "2,000 Baht",
                        ImageUrl = "https://www.privileges.example/media/starbuck-card.aspx",
                    }     
                }

            };
        }

        /// <summary>
        /// Looks up one annual privilege by the ids listed in GetAnnualPrivilegesAsync. Any id
        /// outside 1 to 7 still returns a banner rather than null.
        /// </summary>
        public async Task<PrivilegeBanner> GetAnnualPrivilegesByIdAsync(int id)
        {
            // Each case repeats the fields of the list entry with the same Id. Changing one
            // without the other makes the list and the detail disagree.
            switch (id)
            {
                // Each case sets Id from the argument rather than a literal. Inside a case the two
                // are equal, so the result carries the same Id as the list entry.
                case 1:
                    // The four fields match list entry 1. ImageUrl here is a per-item address, not
                    // mockImg1, which is used only when no case applies.
                    return new PrivilegeBanner()
                    {
                        Id = id,
                        Name = "Value Gold",
                        Detail = "Health Check Up Voucher",
                        ImageUrl = "https://www.privileges.example/media/health-checkup.aspx"
                    };

                // Ids 2 and 3 share a Name, so a check on Name cannot tell these two cases apart;
                // Detail and ImageUrl are what differ.
                case 2:
                    // Same fields as the only entry of the second group's first slot, for example
                    // as read at outer index 1, inner index 0 of the list.
                    return new PrivilegeBanner()
                    {
                        Id = id,
                        Name = "Dim Sum Lunch Buffet Voucher",
                        Detail = "Renaissance Bangkok Ratchaprasong Hotel",
                        ImageUrl = "https://www.privileges.example/media/dim-sum-lunch-buffet-voucher-renaissance-bangkok.aspx"
                    };
                // Case 3 starts the run of cases 3 to 5 that share the same Detail text, matching
                // the list where those three ids sit together in the second group.
                case 3:
                    // Differs from case 2 only in Detail and ImageUrl; Name is identical.
                    return new PrivilegeBanner()
                    {
                        Id = id,
                        Name = "Dim Sum Lunch Buffet Voucher",
                        Detail = "The Athenee Hotel",
                        ImageUrl = "https://www.privileges.example/media/dim-sum-lunch-buffet-voucher-the-athenee-hotel.aspx"
                    };
                // Case 4 shares Detail with cases 3 and 5 and differs from case 5 only in Name and
                // ImageUrl.
                case 4:
                    // Same fields as the list entry at outer index 1, inner index 2.
                    return new PrivilegeBanner()
                    {
                        Id = id,
                        Name = "International Lunch Buffet Voucher",
                        Detail = "The Athenee Hotel",
                        ImageUrl = "https://www.privileges.example/media/international-lunch-buffet-voucher-the-athenee-hotel.aspx"
                    };
                // The last of the four ids that the list places in its second group.
                case 5:
                    // Same fields as the list entry at outer index 1, inner index 3.
                    return new PrivilegeBanner()
                    {
                        Id = id,
                        Name = "International Dinner Buffet Voucher",
                        Detail = "The Athenee Hotel",
                        ImageUrl = "https://www.privileges.example/media/international-dinner-buffet-voucher-the-athenee-hotel.aspx"
                    };
                // Case 6 returns Detail as an empty string, so a caller that checks for null here
                // gets a non-null value with no text.
                case 6:
                    // Matches the only entry of the third group in the list, including the empty
                    // Detail.
                    return new PrivilegeBanner()
                    {
                        Id = id,
                        Name = "Limousine Service",
                        Detail = "",
                        ImageUrl = "https://www.privileges.example/media/limo.aspx"
                    };
                // The last case. Any id the switch does not match, such as 0, -1 or 8, leaves the
                // switch and reaches the generated banner below.
                case 7:
                    // Matches the only entry of the fourth group in the list.
                    return new PrivilegeBanner()
                    {
                        Id = id,
                        Name = "Starbucks Gift Card",
                        Detail = "2,000 Baht",
                        ImageUrl = "https://www.privileges.example/media/starbuck-card.aspx"
                    };
            }
            // Fallback for unknown ids builds a placeholder from the id, for example id 9 gives
            // "name 9" and "detail 9", with the first image.
            return new PrivilegeBanner()
            {
                Id = id,
                Name = $"name {id}",
                Detail = $"detail {id}",
                ImageUrl = mockImg1
            };
            
        }

        // GetAirportLounges
        public async Task<List<PrivilegeBanner>> GetAirportLoungesAsync()
        {
            // Only entry 2 sets HasSubContent; the others leave it at its default.
            return new List<PrivilegeBanner>(){
                    new PrivilegeBanner()
                    {
                        // For ids 1 to 3, Header and Name hold the same text. Only entry 4 has
                        // text in the same form that GetAirportLoungeByIdAsync builds, so a lookup
                        // of 4 returns the same four fields as this entry, while lookups of 1 to 3
                        // return different text from these entries.
                        Id = 1,
                        Header = "Royal First Lounge",
                        Name = "Royal First Lounge",
                        Detail = "สนามบินสุวรรณภูมิ",
                        ImageUrl = mockImg2,
                    },
                    new PrivilegeBanner()
                    {
                        Id = 2,
                        Header = "Royal Silk Lounge",
                        Name = "Royal Silk Lounge",
                        Detail = "สนามบินสุวรรณภูมิและสนามบินภูมิภาค",
                        ImageUrl = mockImg2,
                        HasSubContent = true
                    },
                    new PrivilegeBanner()
                    {
                        Id = 3,
                        Header = "ห้องรับรอง ณ สนามบินทั่วโลก",
                        Name = "ห้องรับรอง ณ สนามบินทั่วโลก",
                        Detail = "ของ Dragon Pass",
                        ImageUrl = mockImg2,
                    },
                     new PrivilegeBanner()
                    {
                        Id = 4,
                        Header = "airport header 4",
                        Name = "airport name 4",
                        Detail = "airport detail 4",
                        ImageUrl = mockImg2,
                    }
                };

        }


        /// <summary>
        /// The id argument is not read, so every id, including unknown ones, returns the same four
        /// sub-entries.
        /// </summary>
        public async Task<List<PrivilegeBanner>> GetAirportLoungesByIdAsync(int id)
        {
            // Sub-entry n has Detail "airport detail n", which equals the Detail that
            // GetAirportLoungeByIdAsync gives for the same n from 1 to 4. Name starts with "sub",
            // so Names never match that lookup. Header is not assigned on any sub-entry.
            return new List<PrivilegeBanner>(){
                    new PrivilegeBanner()
                    {
                        // Ids here restart at 1 and number the sub-entries only. They are separate
                        // from the lounge ids of GetAirportLoungesAsync, even though both lists
                        // use 1 to 4.
                        Id = 1,
                        Name = "sub airport name 1",
                        Detail = "airport detail 1",
                        ImageUrl = mockImg2,
                    },
                    new PrivilegeBanner()
                    {
                        Id = 2,
                        Name = "sub airport name 2",
                        Detail = "airport detail 2",
                        ImageUrl = mockImg2,
                    },
                    new PrivilegeBanner()
                    {
                        Id = 3,
                        Name = "sub airport name 3",
                        Detail = "airport detail 3",
                        ImageUrl = mockImg2,
                    },
                     new PrivilegeBanner()
                    {
                        Id = 4,
                        Name = "sub airport name 4",
                        Detail = "airport detail 4",
                        ImageUrl = mockImg2,
                    }
            };
        }

        /// <summary>
        /// Any id returns a banner. Only id 3 differs: it has an empty Name while Header and Detail
        /// are filled.
        /// </summary>
        public async Task<PrivilegeBanner> GetAirportLoungeByIdAsync(int id)
        {
            // An exact comparison, so only the integer 3 takes this branch; 0, negatives and 4 all
            // go to the generated banner below.
            if(id == 3)
            {
                // Id is the literal 3, which equals the argument in this branch. The empty Name
                // leaves Header as the only title text for this entry. The result also differs
                // from list entry 3, whose Header and Name both hold lounge text.
                return new PrivilegeBanner()
                    {
                        Id = 3,
                        Header = "airport header 3",
                        Name = "",
                        Detail = "airport detail 3",
                        ImageUrl = mockImg2,
                    };
            }
            // For ids other than 3 all text fields are built from the id, for example id 5 gives
            // "airport header 5".
            return new PrivilegeBanner()
            {
                Id = id,
                Header = $"airport header {id}",
                Name = $"airport name {id}",
                Detail = $"airport detail {id}",
                ImageUrl = mockImg2,
            };
        }

        /// <summary>
        /// Returns four fixed entries with Ids 1 to 4. GetFlightUpgradeByIdAsync builds its text
        /// the same way, so the names match for these ids.
        /// </summary>
        public async Task<List<PrivilegeBanner>> GetFlightUpgradeAsync()
        {
            // Every entry uses mockImg2, and Header is not assigned, matching what
            // GetFlightUpgradeByIdAsync returns. For example, GetFlightUpgradeByIdAsync(3) gives
            // "flight name 3", "flight detail 3" and the same image as entry 3 here.
            return new List<PrivilegeBanner>(){
                    new PrivilegeBanner()
                    {
                        // Ids are literals 1 to 4. The lookup accepts any integer, so an id of 5
                        // returns "flight name 5" even though no such entry exists in this list.
                        Id = 1,
                        Name = "flight name 1",
                        Detail = "flight detail 1",
                        ImageUrl = mockImg2,
                    },
                    new PrivilegeBanner()
                    {
                        Id = 2,
                        Name = "flight name 2",
                        Detail = "flight detail 2",
                        ImageUrl = mockImg2,
                    },
                    new PrivilegeBanner()
                    {
                        Id = 3,
                        Name = "flight name 3",
                        Detail = "flight detail 3",
                        ImageUrl = mockImg2,
                    },
                     new PrivilegeBanner()
                    {
                        Id = 4,
                        Name = "flight name 4",
                        Detail = "flight detail 4",
                        ImageUrl = mockImg2,
                    }
                };
        }

        /// <summary>
        /// The result is built from the id alone, so any integer, including zero or a negative,
        /// returns an entry and never null.
        /// </summary>
        public async Task<PrivilegeBanner> GetFlightUpgradeByIdAsync(int id)
        {
            // Name and Detail come from string interpolation of the id, for example id 12 gives
            // "flight name 12" and "flight detail 12". Because nothing is checked or looked up, no
            // input can produce a null result or a missing-entry case.
            return new PrivilegeBanner()
            {
                Id = id,
                Name = $"flight name {id}",
                Detail = $"flight detail {id}",
                ImageUrl = mockImg2,
            };
        }

        /// <summary>
        /// Returns one of two fixed detail records, each with a Header, one block in ContentsList,
        /// one block in ContentsTable and three TermCondition lines. The ids used by
        /// GetAnnualPrivilegesAsync run from 1 to 7, so list entries 2 to 7 all open the same
        /// detail here, and only entry 1 has its own. Unlike the other methods, its name has no
        /// Async suffix.
        /// </summary>
        public async Task<AnnualPrivilegeDetail> GetAnnualPrivilegeDetail(int id)
        {
		    // Only id 1 has its own detail; every other id, including zero, negatives and ids with
		    // no entry in the list, gets the second detail below.
		    Task.Delay(3000);
            // A single equality test picks the variant, so adding a detail for another id means
            // another branch here. Otherwise that id keeps getting the second record.
            if(id == 1)
            {
                // In the table below, a cell with Row r and RowSpan s covers rows r to r+s-1. For
                // example, "1" at Row 1 with RowSpan 15 covers rows 1 to 15, and its column 2 cell
                // has the same Row and RowSpan. Column 1 has one cell for each row from 1 to 29,
                // giving 54 cells in all. The cells are not in row-major order, because a group's
                // column 2 cell follows its column 1 cells. Resizing a group means changing
                // RowSpan on both its column 0 and column 2 cells and shifting Row on every later
                // cell.
                return new AnnualPrivilegeDetail 
                {
                    Header = "Header 1",
                    ContentsList = new List<ContentListType>(){
                        new ContentListType
                        {
                            // ContentType "List" marks a block whose Item holds plain strings, one
                            // per line of the list.
                            Header = "รายการตรวจสุขภาพโปรแกรมแวลูโกล",
                            Detail = "",
                            ContentType = "List",
                            Item = new List<string>{
                                "พบแพทย์ (Physical Examination)",
                                "ตรวจการทำงานของตับ (Liver Function Test)",
                                "ตรวจความสมบูรณ์ของเม็ดเลือดและเกล็ดเลือด (Complete Blood Count (CBC) Test) ",
                                "ตรวจปัสสาวะอย่างสมบูรณ์ (Urinalysis)",
                                "ตรวจหาระดับนํ้าตาลในเลือด (Fasting Blood Sugar Test) ",
                                "ตรวจเอ็กซเรย์ปอดและหัวใจ (Chest X-ray) ",
                                "ตรวจหาระดับไขมันในเลือด (Lipid (Fats) Profile Test)",
                                "ตรวจการทำงานของไต (Kidney Function Test)",
                                "ตรวจคลื่นไฟฟ้าหัวใจ",
                                "ตรวจหัวใจโดยการวิ่งสายพาน",
                                "สมุดรายงานผลตรวจสุขภาพ (Medical Check-up report)",
                                "อาหาร 1 มื้อ (One meal included)"
                            }
                        }   
                    },
                    ContentsTable = new List<ContentTableType>(){
                        new ContentTableType
                        {
                            // ContentType "Table" marks a block whose Item holds positioned cells
                            // instead of strings.
                            Header = "รายชื่อโรงพยาบาลที่เข้าร่วมรายการ",
                            Detail = "",
                            ContentType = "Table",
                            Item = new List<TableItem>(){
                                        new TableItem(){
                                            // Cells use zero-based Row and Column; row 0 is the
                                            // header row of three columns, so this table spans
                                            // rows 0 to 29 and columns 0 to 2.
                                            Text = "ลำดับที่",
                                            Row = 0,
                                            Column = 0,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "โรงพยาบาล",
                                            Row = 0,
                                            Column = 1,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "เบอร์โทรศัพท์",
                                            Row = 0,
                                            Column = 2,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "1",
                                            Row = 1,
                                            Column = 0,
                                            RowSpan = 15,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "โรงพยาบาลกรุงเทพซ.ศูนย์วิจัย",
                                            Row = 1,
                                            Column = 1,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "โรงพยาบาลกรุงเทพพัทยา",
                                            Row = 2,
                                            Column = 1,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "โรงพยาบาลกรุงเทพระยอง",
                                            Row = 3,
                                            Column = 1,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "โรงพยาบาลกรุงเทพจันทบุรี",
                                            Row = 4,
                                            Column = 1,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "โรงพยาบาลกรุงเทพตราด",
                                            Row = 5,
                                            Column = 1,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "โรงพยาบาลกรุงเทพภูเก็ต",
                                            Row = 6,
                                            Column = 1,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "โรงพยาบาลกรุงเทพหาดใหญ่",
                                            Row = 7,
                                            Column = 1,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "โรงพยาบาลกรุงเทพสมุย",
                                            Row = 8,
                                            Column = 1,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "โรงพยาบาลกรุงเทพราชสีมา",
                                            Row = 9,
                                            Column = 1,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "โรงพยาบาลกรุงเทพปากช่อง",
                                            Row = 10,
                                            Column = 1,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "โรงพยาบาลกรุงเทพอุดร",
                                            Row = 11,
                                            Column = 1,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "โรงพยาบาลกรุงเทพเชียงใหม่",
                                            Row = 12,
                                            Column = 1,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "โรงพยาบาลกรุงเทพขอนแก่น",
                                            Row = 13,
                                            Column = 1,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "โรงพยาบาลกรุงเทพหัวหิน",
                                            Row = 14,
                                            Column = 1,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "โรงพยาบาลกรุงเทพพิษณุโลก",
                                            Row = 15,
                                            Column = 1,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "1719",
                                            Row = 1,
                                            Column = 2,
                                            RowSpan = 15,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "2",
                                            Row = 16,
                                            Column = 0,
                                            RowSpan = 2,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "โรงพยาบาลสมิติเวช สุขุมวิท",
                                            Row = 16,
                                            Column = 1,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "โรงพยาบาลสมิติเวช ศรีนครินทร์",
                                            Row = 17,
                                            Column = 1,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "0 2022 2222",
                                            Row = 16,
                                            Column = 2,
                                            RowSpan = 2,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "3",
                                            Row = 18,
                                            Column = 0,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "โรงพยาบาลสมิติเวช ศรีราชา",
                                            Row = 18,
                                            Column = 1,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "0 3832 0300 หรือ 0 3832 4100",
                                            Row = 18,
                                            Column = 2,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "4",
                                            Row = 19,
                                            Column = 0,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "โรงพยาบาลสมิติเวช ธนบุรี",
                                            Row = 19,
                                            Column = 1,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "0 2438 9000",
                                            Row = 19,
                                            Column = 2,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "5",
                                            Row = 20,
                                            Column = 0,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "โรงพยาบาลสมิติเวช ไชน่าทาวน์",
                                            Row = 20,
                                            Column = 1,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "0 2118 7888",
                                            Row = 20,
                                            Column = 2,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "6",
                                            Row = 21,
                                            Column = 0,
                                            RowSpan = 4,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "โรงพยาบาลพญาไท 1",
                                            Row = 21,
                                            Column = 1,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "โรงพยาบาลพญาไท 2",
                                            Row = 22,
                                            Column = 1,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "โรงพยาบาลพญาไท 3",
                                            Row = 23,
                                            Column = 1,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "โรงพยาบาลพญาไท นวมินทร์",
                                            Row = 24,
                                            Column = 1,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "1772",
                                            Row = 21,
                                            Column = 2,
                                            RowSpan = 4,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "7",
                                            Row = 25,
                                            Column = 0,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "โรงพยาบาลพญาไท ศรีราชา",
                                            Row = 25,
                                            Column = 1,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "0 3831 7333",
                                            Row = 25,
                                            Column = 2,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "8",
                                            Row = 26,
                                            Column = 0,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "โรงพยาบาลเปาโล พหลโยธิน",
                                            Row = 26,
                                            Column = 1,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "0 2271 7000",
                                            Row = 26,
                                            Column = 2,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "9",
                                            Row = 27,
                                            Column = 0,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "โรงพยาบาลเปาโล โชคชัย 4",
                                            Row = 27,
                                            Column = 1,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "0 2514 4140-9",
                                            Row = 27,
                                            Column = 2,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "10",
                                            Row = 28,
                                            Column = 0,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "โรงพยาบาลเปาโล สมุทรปราการ",
                                            Row = 28,
                                            Column = 1,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "0 2363 2000",
                                            Row = 28,
                                            Column = 2,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "11",
                                            Row = 29,
                                            Column = 0,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "โรงพยาบาลเปาโล พระประแดง",
                                            Row = 29,
                                            Column = 1,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        },
                                        new TableItem(){
                                            Text = "0 2818 9000",
                                            Row = 29,
                                            Column = 2,
                                            RowSpan = 1,
                                            ColumnSpan = 1
                                        }
                            }
                        }
                    },
                    TermCondition = new List<string>{
                        "* condition 1",
                        "** condition 2",
                        "*** condition 3"
                    }
                };
            }else
            {
                 // Used for every id other than 1. Header, list, table and terms all differ from
                 // the id 1 detail except for TermCondition, which is the same three lines.
                 return new AnnualPrivilegeDetail 
                {
                    Header = "Header 2",
                    ContentsList = new List<ContentListType>(){
                        new ContentListType
                        {
                            // This list block has eight strings against the twelve in the id 1
                            // detail. As in that detail, Detail is an empty string, not null, and
                            // ContentType is "List".
                            Header = "เงื่อนไขสิทธิประโยชน์",
                            Detail = "",
                            ContentType = "List",
                            Item = new List<string>{
                                "นัดหมายล่วงหน้า 48 ชั่วโมง กับเจ้าหน้าที่ของ World Reward Solutions Co., Ltd ที่หมายเลข 0 2000 0000 ระหว่าง 9.00-21.00 น. ทุกวัน หรืออีเมล booking@concierge.example (การสำรองสิทธิ์จะสมบูรณ์เมื่อได้รับการยืนยันกลับผ่านทางอีเมลหรือ SMS)",
                                "บริการด้วยรถโตโยต้าคัมรี่ หรือ เทียบเท่า รับ-ส่งระหว่างสนามบินสุวรรณภูมิ/ดอนเมือง และที่พักในเขตพื้นที่กรุงเทพฯ นนทบุรี ปทุมธานี และสมุทรปราการ เท่านั้น",
                                "บริการด้วยรถโตโยต้าอัลติส หรือ วีออส หรือเทียบเท่า รับ-ส่งระหว่างสนามบินเชียงใหม่/เชียงราย/ภูเก็ต/หาดใหญ่/ขอนแก่น/อุดรธานี และที่พักในเขตพื้นที่อำเภอเมืองของแต่ละจังหวัดเท่านั้น",
                                "สงวนสิทธิ์ในการยกเลิกหรือเปลี่ยนแปลงการสำรองสิทธิ์น้อยกว่า 24 ชั่วโมงก่อนการเดินทาง หากไม่แสดงตนตามที่นัดหมายไว้ (No-Show) หรือปฏิเสธการรับบริการ จะถือว่าได้ใช้สิทธิ์การใช้บริการในครั้งนั้นๆครบถ้วนแล้วการรอรับจากที่พัก",
                                "พนักงานขับรถจะรอที่สถานที่นัดหมายเป็นเวลา 30 นาที โดยเริ่มนับจากเวลานัดรับ กรณีที่เจ้าหน้าที่ไม่พบผู้โดยสารและไม่สามารถติดต่อได้ ทางบริษัทฯสงวนสิทธิ์ในการปล่อยรถ และจะถือว่าท่านได้ใช้สิทธิ์ครบถ้วนแล้ว ทั้งนี้หากผู้โดยสารมีความประสงค์ให้มีการรอรับนานกว่า 30 นาที จะมีการคิดค่าธรรมเนียมเพิ่มเติมในอัตราในอัตรา 500 บาทต่อชั่วโมง โดยเริ่มนับจากนาทีที่ 31 และทางบริษัทฯจะไม่รับผิดชอบในกรณีเกิดความล่าช้าที่เกี่ยวของกับการเดินทางทั้งทางบกและทางอากาศ",
                                "ลูกค้าจะเป็นผู้รับผิดชอบค่าใช้จ่ายส่วนต่างในกรณีที่เกินระยะทางที่กำหนด หรือมีการเพิ่มจุดหมายปลายทางเกินกว่าที่กำหนด หรือในกรณีที่ขอเพิ่มขนาดรถ เพิ่มจำนวนกระเป๋าเดินทาง หรือเพิ่มจำนวนผู้โดยสาร หรือเพิ่มระยะเวลาการรอรับจากที่พัก",
                                "กรณีเกิดเหตุสุดวิสัยที่ไม่สามารถจัดรถเข้ารับได้ตามกำหนดเวลาอันมีสาเหตุมาจากการเกิดอุบัติเหตุ, การจราจรหนาแน่น, การปิดถนน, น้ำท่วม หรือการก่อการร้าย  จะทำการจัดรถเข้ารับทดแทนในเวลาที่ได้ทำการจอง โดยเจ้าหน้าที่จะแจ้งให้ทราบทันที",
                                "สิทธิพิเศษนี้ไม่สามารถเปลี่ยน/แลก/ทอน เป็นเงินสดได้ และไม่สามารถใช้ร่วมกับส่วนลด หรือโปรโมชั่นอื่นๆ ได้"
                            }
                        }
                    },
                    ContentsTable = new List<ContentTableType>(){
                        new ContentTableType
                        {
                            // Unlike the id 1 table block, this one has a non-empty Detail, so
                            // code that reads Detail gets text here but an empty string for id 1.
                            Header = "จุดนัดพบ",
                            Detail = "จุดนับพบที่สนามบิน",
                            ContentType = "Table",
                            Item = new List<TableItem>(){
                                new TableItem(){
                                    // This table has two columns and four rows, 0 to 3, with no
                                    // spanning cells. Every cell has RowSpan and ColumnSpan of 1.
                                    Text = "สนามบิน",
                                    Row = 0,
                                    Column = 0,
                                    RowSpan = 1,
                                    ColumnSpan = 1
                                },
                                new TableItem(){
                                    Text = "จุดนัดพบ",
                                    Row = 0,
                                    Column = 1,
                                    RowSpan = 1,
                                    ColumnSpan = 1
                                },
                                new TableItem(){
                                    Text = "สนามบินสุวรรณภูมิ",
                                    Row = 1,
                                    Column = 0,
                                    RowSpan = 1,
                                    ColumnSpan = 1
                                },
                                new TableItem(){
                                    Text = "อาคารผู้โดยสารขาเข้า ระหว่างประตู 3-4",
                                    Row = 1,
                                    Column = 1,
                                    RowSpan = 1,
                                    ColumnSpan = 1
                                },
                                new TableItem(){
                                    Text = "สนามบินดอนเมือง",
                                    Row = 2,
                                    Column = 0,
                                    RowSpan = 1,
                                    ColumnSpan = 1
                                },
                                new TableItem(){
                                    Text = "อาคารผู้โดยสารขาเข้าเที่ยวบินต่างประเทศ หรือ จุดนัดพบชั้น G อาคารผู้โดยสารขาเข้าเที่ยวบินในประเทศ",
                                    Row = 2,
                                    Column = 1,
                                    RowSpan = 1,
                                    ColumnSpan = 1
                                },
                                new TableItem(){
                                    Text = "สนามบินต่างจังหวัด",
                                    Row = 3,
                                    Column = 0,
                                    RowSpan = 1,
                                    ColumnSpan = 1
                                },
                                new TableItem(){
                                    Text = "อาคารผู้โดยสารขาเข้าของแต่ละสนามบิน",
                                    Row = 3,
                                    Column = 1,
                                    RowSpan = 1,
                                    ColumnSpan = 1
                                }
                            }
                        }
                    },
                    TermCondition = new List<string>{
                        "* condition 1",
                        "** condition 2",
                        "*** condition 3"
                    }
                };
            }
        }
    }
}
