/*
 * Checks that a saved licence file reads back but a made-up activation number leaves it inactive,
 * and that the console sender then sends nothing and writes a log line. Also checks that a saved
 * configuration is what a fresh read returns, and that the chosen language sets the messages.
 */
using System;
using System.IO;
using System.Reflection;
using IRManager.Configuration;
using IRManager.I18N;
using IRManager.Model;
using IRManager.NoGUI;
using IRManager.Persistance.Factories;
using IRManager.Resources;
using IRManager.Sources.LicenceManagement;
using Xunit;

namespace IRManager.Tests
{
    public class LicenceAndConfigurationTests
    {
        [Fact]
        public void SavedLicenceComesBackButAMadeUpActivationNumberIsRefused()
        {
            // With no licence file, Get returns null.
            File.Delete(Path.Combine(Constants.DIRECTORY_PATH, "IRManager.lic"));
            Assert.Null(Licence.Get());

            Licence licence = new Licence();
            licence.LastName = "Martin";
            licence.FirstName = "Claire";
            licence.LicenceNumber = "IRM-2041-7781";
            licence.InstallationNumber = Licence.GetInstallationNumber();
            licence.ActivationNumber = 123456789012;
            licence.Save();

            Licence saved = Licence.Get();
            Assert.Equal(new[] { "Martin", "Claire", "IRM-2041-7781", Licence.GetInstallationNumber() },
                new[] { saved.LastName, saved.FirstName, saved.LicenceNumber, saved.InstallationNumber });
            Assert.Equal(123456789012, saved.ActivationNumber);
            // The activation number is made up, so the licence is not activated, even though it is
            // stored and read back unchanged.
            Assert.False(saved.IsLicenceActivated());
            saved.LicenceNumber = "";
            saved.ActivationNumber = 0;
            // An empty licence number with a zero activation number is not activated either.
            Assert.False(saved.IsLicenceActivated());
            // The installation number is plain decimal digits that round-trip through Int64
            // unchanged.
            Assert.Equal(Convert.ToInt64(Licence.GetInstallationNumber()).ToString(), Licence.GetInstallationNumber());
        }

        [Fact]
        public void StartWithoutWindowsSendsNothingWithoutAnActivatedLicence()
        {
            TestSetup.TakeSent();
            IRCode iRCode = new IRCode();
            iRCode.Name = "Door";
            iRCode.Code = "D1";
            AbstractDAOFactory.GetDAOFactory().GetIRCodeDAO().Create(iRCode);
            Licence licence = new Licence();
            licence.LicenceNumber = "IRM-2041-7781";
            // Made-up activation number, so the licence is not activated and Send must not reach
            // the controller.
            licence.ActivationNumber = 987654321;
            licence.Save();

            ConsoleApplication.Send("Door");

            Assert.Empty(TestSetup.TakeSent());
            Assert.Contains("Door is not sent", File.ReadAllText(Path.Combine(Constants.DIRECTORY_PATH, "IRManager.log")));
        }

        [Fact]
        public void SavedConfigurationIsWhatTheNextStartReads()
        {
            // Config keeps a single instance in the private static _config; clearing it forces
            // GetConfig to read the file again, as on the next start.
            FieldInfo instance = typeof(Config).GetField("_config", BindingFlags.NonPublic | BindingFlags.Static);
            File.Delete(Path.Combine(Constants.DIRECTORY_PATH, "IRManager.config"));
            instance.SetValue(null, null);
            Config config = Config.GetConfig();
            // With no configuration file: English, splash screen and stop-code prompt on, Gewa
            // code and automatic update off.
            Assert.Equal((int)Language.ENGLISH, config.Language);
            Assert.Equal(new[] { true, true, false, false },
                new[] { config.IsSplashScreenAtStartup, config.IsAskStopCode, config.IsGewaCodeByDefault, config.IsAutomaticUpdate });

            config.Language = (int)Language.ITALIANO;
            config.IsSplashScreenAtStartup = false;
            config.IsGewaCodeByDefault = true;
            config.save();
            instance.SetValue(null, null);

            Config next = Config.GetConfig();
            // NotSame shows the values come from a new read of the saved file, not from the cached
            // instance.
            Assert.NotSame(config, next);
            Assert.Equal((int)Language.ITALIANO, next.Language);
            // Settings that were not changed keep their defaults.
            Assert.Equal(new[] { false, true, true, false },
                new[] { next.IsSplashScreenAtStartup, next.IsAskStopCode, next.IsGewaCodeByDefault, next.IsAutomaticUpdate });
        }

        [Fact]
        public void ChosenLanguageGivesTheMessagesAndAnEmptySelectionKeepsIt()
        {
            try
            {
                LanguageManager.ChangeLanguage((int)Language.FRENCH);
                Assert.Equal("Mise à jour", Messages.UpdateTitle);
                // Switching language changes both the Messages properties and the resource manager
                // Constants returns.
                Assert.Equal("Erreur d'activation", Constants.GetResourceManager().GetString("ApplicationFailed"));

                // -1, the value for an empty selection, leaves French in place.
                LanguageManager.ChangeLanguage(-1);
                Assert.Equal("Mise à jour", Messages.UpdateTitle);

                LanguageManager.ChangeLanguage((int)Language.DEUTSCH);
                Assert.Equal(" konnte das Update nicht herunterladen.", Messages.UpdateCannotDownload);
            }
            finally
            {
                // Restores English so later tests see English messages.
                LanguageManager.ChangeLanguage((int)Language.ENGLISH);
            }
            Assert.Equal("Update", Messages.UpdateTitle);
        }
    }
}
