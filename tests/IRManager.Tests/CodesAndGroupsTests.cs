/*
 * Runs the code and group DAOs, DataRetriever's list, and sending through EmitterServices and
 * TestIRCodeThread against the one database that TestSetup empties at the start of a run. Tests
 * share that database and run one at a time, so each uses names no other test uses. Sent codes are
 * read back with TestSetup.TakeSent, which also clears them, so a sending test calls it first to
 * drop earlier output.
 */
using System.Data.SQLite;
using System.Linq;
using System.Threading;
using IRManager.Model;
using IRManager.Persistance.DAO.Interfaces;
using IRManager.Persistance.Exceptions;
using IRManager.Persistance.Factories;
using IRManager.Services;
using IRManager.ThreadManager;
using Xunit;

namespace IRManager.Tests
{
    public class CodesAndGroupsTests
    {
        private readonly IIRCodeDAO _codes = AbstractDAOFactory.GetDAOFactory().GetIRCodeDAO();

        private readonly IIRGroupDAO _groups = AbstractDAOFactory.GetDAOFactory().GetIRGroupDAO();

        private readonly ICategoryDAO _categories = AbstractDAOFactory.GetDAOFactory().GetCategoryDAO();

        private readonly IIconDAO _icons = AbstractDAOFactory.GetDAOFactory().GetIconDAO();

        /// <summary>
        /// Reads the code back by name after creating it, so the caller gets the values the
        /// database gave it, such as Number and Flag, not the object built here.
        /// </summary>
        private IRCode SaveCode(string name, string code, string code2 = null, string code3 = null, string codeStop = null)
        {
            IRCode iRCode = new IRCode();
            iRCode.Name = name;
            iRCode.Code = code;
            iRCode.Code2 = code2;
            iRCode.Code3 = code3;
            iRCode.CodeStop = codeStop;
            _codes.Create(iRCode);
            return _codes.ResearchByName(name);
        }

        [Fact]
        public void NamedCodeIsSavedAndItsNameCannotBeTakenTwice()
        {
            IRCode saved = SaveCode("TvOn", "A1", "A2");

            Assert.NotEqual(0, saved.Number);
            // A third code that was never set comes back as an empty string, not null.
            Assert.Equal(new[] { "A1", "A2", "" }, new[] { saved.Code, saved.Code2, saved.Code3 });
            Assert.Equal(1, saved.Flag);
            IRCode twin = new IRCode();
            twin.Name = "TvOn";
            twin.Code = "B1";
            // Only the name has to be unique: a different code under a taken name is still
            // refused.
            Assert.Throws<IRCodeAlreadyInDatabaseException>(() => _codes.Create(twin));
            Assert.Throws<IRCodeNotFoundException>(() => _codes.ResearchByName("NoSuchCode"));

            // SQLite's query_only makes writes fail on this connection, and Create and Update are
            // expected to let that SQLiteException through; the finally block clears it so later
            // tests can write again.
            new SQLiteCommand("PRAGMA query_only=1", DBFactory.GetSQLiteConnection()).ExecuteNonQuery();
            try
            {
                // A free name makes sure the failure comes from the read-only database and not
                // from a duplicate name.
                twin.Name = "TvOff";
                Assert.Throws<SQLiteException>(() => _codes.Create(twin));
                Assert.Throws<SQLiteException>(() => _codes.Update(saved));
            }
            finally
            {
                new SQLiteCommand("PRAGMA query_only=0", DBFactory.GetSQLiteConnection()).ExecuteNonQuery();
            }
        }

        [Fact]
        public void RenameIsStoredUnlessTheNameIsTaken()
        {
            SaveCode("RadioOn", "R1");
            IRCode iRCode = SaveCode("RadioOf", "R2");

            iRCode.Name = "RadioOff";
            _codes.Update(iRCode);

            Assert.Equal("R2", _codes.ResearchByName("RadioOff").Code);
            // The rename replaces the old name; RadioOf is no longer found.
            Assert.Throws<IRCodeNotFoundException>(() => _codes.ResearchByName("RadioOf"));
            iRCode.Name = "RadioOn";
            // Renaming to a name another code holds is refused with the same exception as a
            // duplicate create.
            Assert.Throws<IRCodeAlreadyInDatabaseException>(() => _codes.Update(iRCode));

            IRGroup iRGroup = new IRGroup();
            iRGroup.Name = "Radio";
            // Create returns the new group's number; it stays the same through the rename that
            // follows.
            iRGroup.Number = _groups.Create(iRGroup);
            iRGroup.Name = "RadioAll";
            _groups.Update(iRGroup);
            Assert.Equal(iRGroup.Number, _groups.ResearchByName("RadioAll").Number);
            // A group name that is not found gives null, where a code name throws.
            Assert.Null(_groups.ResearchByName("Radio"));

            Category category = new Category();
            category.Code = "Radios";
            _categories.Create(category);
            Icon icon = new Icon();
            icon.Code = "Speaker";
            _icons.Create(icon);
            IRCode linked = new IRCode();
            linked.Name = "RadioUp";
            linked.Code = "R3";
            // Category and icon are read back from the database, so the code links to the saved
            // rows.
            linked.Category = _categories.ResearchAll().Single(c => c.Code == "Radios");
            linked.Icon = _icons.ResearchAll().Single(i => i.Code == "Speaker");
            _codes.Create(linked);
            linked = _codes.ResearchByName("RadioUp");
            linked.Name = "RadioLouder";
            _codes.Update(linked);
            // After the rename, the category and the icon each list exactly one code, under its
            // new name.
            Assert.Equal("RadioLouder", _categories.ResearchAll().Single(c => c.Code == "Radios").IRCodes.Single().Name);
            Assert.Equal("RadioLouder", _icons.ResearchAll().Single(i => i.Code == "Speaker").IRCodes.Single().Name);
        }

        [Fact]
        public void ListHoldsCodesThenGroups()
        {
            SaveCode("ListedCode", "L1");
            IRGroup iRGroup = new IRGroup();
            iRGroup.Name = "ListedGroup";
            _groups.Create(iRGroup);

            var all = DataRetriever.GetAllCodes();

            int code = all.ToList().FindIndex(o => o is IRCode && ((IRCode)o).Name == "ListedCode");
            int group = all.ToList().FindIndex(o => o is IRGroup && ((IRGroup)o).Name == "ListedGroup");
            // Fails if either item is missing (index -1) or if the code comes after the group.
            Assert.InRange(code, 0, group - 1);
            Assert.True(all.Skip(group).All(o => o is IRGroup));
        }

        [Fact]
        public void SendingRotatesTheLearnedCodesAndSendsTheStopCodeAfterEach()
        {
            // Drops codes sent by earlier tests.
            TestSetup.TakeSent();
            IRCode iRCode = SaveCode("Light", "C1", "C2", "C3", "STOP");

            // With three learned codes and Flag starting at 1, four sends go C1, C2, C3, then back
            // to C1, each followed by the stop code, and Flag ends at 2.
            for (int i = 0; i < 4; i++)
            {
                EmitterServices.Emit(iRCode, 1);
                // Read again so the next Emit gets the Flag the previous send stored.
                iRCode = _codes.ResearchByName("Light");
            }

            Assert.Equal(new[] { "C1", "STOP", "C2", "STOP", "C3", "STOP", "C1", "STOP" }, TestSetup.TakeSent());
            Assert.Equal(2, iRCode.Flag);

            // A code learned once and without a stop code sends the same code every time and
            // nothing after it.
            IRCode once = SaveCode("Once", "O1");
            EmitterServices.Emit(once, 1);
            EmitterServices.Emit(_codes.ResearchByName("Once"), 1);
            Assert.Equal(new[] { "O1", "O1" }, TestSetup.TakeSent());
        }

        [Fact]
        public void GroupWithACodeLearnedOnceIsSavedReadInOrderAndSentInOrder()
        {
            TestSetup.TakeSent();
            IRCode once = SaveCode("Projector", "P1");
            IRCode full = SaveCode("Screen", "S1", "S2", "S3");
            IRGroup iRGroup = new IRGroup();
            iRGroup.Name = "Cinema";
            // Screen is added twice; the group keeps duplicates and their order.
            iRGroup.IRCodes.AddRange(new[] { full, once, full });

            int number = _groups.Create(iRGroup);

            IRGroup read = _groups.ResearchByName("Cinema");
            Assert.Equal(number, read.Number);
            Assert.Equal(new[] { "Screen", "Projector", "Screen" }, read.IRCodes.Select(c => c.Name));
            Assert.Equal("", read.IRCodes[1].Code2);
            // A group sends the first code of each member, S1 both times, with no rotation and no
            // stop codes; TakeSent waits for all three because the thread runs on its own.
            new TestIRCodeThread(read).StartNewThread();
            Assert.Equal(new[] { "S1", "P1", "S1" }, TestSetup.TakeSent(3));
            // A null group sends nothing; the sleep gives its thread time to finish before
            // checking.
            new TestIRCodeThread(null).StartNewThread();
            Thread.Sleep(300);
            Assert.Empty(TestSetup.TakeSent());
            Assert.Throws<IRGroupAlreadyInDatabaseException>(() => _groups.Create(iRGroup));
        }

        [Fact]
        public void CodeInAGroupCannotBeDeletedUntilTheGroupIsGone()
        {
            IRCode iRCode = SaveCode("Fan", "F1");
            IRGroup iRGroup = new IRGroup();
            iRGroup.Name = "Fans";
            iRGroup.IRCodes.Add(iRCode);
            iRGroup.Number = _groups.Create(iRGroup);

            // A code used by a group cannot be deleted until that group is deleted.
            Assert.Throws<IRCodeCurrentlyUsedException>(() => _codes.Delete(iRCode));

            _groups.Delete(iRGroup);
            _codes.Delete(iRCode);
            Assert.Null(_groups.ResearchByNumber(iRGroup.Number));
            Assert.Throws<IRCodeNotFoundException>(() => _codes.ResearchByName("Fan"));
        }
    }
}
