/*
 * Dialog that lets the user name an IR code or group passed in by the caller. The window pre-fills
 * the current name. The Finish button and the Return key both run Next, which strips the text to
 * letters, digits, underscore and hyphen and writes it into the object. Next then creates the
 * object through the DAO factory when its Number is 0, or updates it otherwise. A duplicate name
 * reported by the DAO shows an error and keeps the window open for another try.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using IRManager.Resources;
using IRManager.Persistance.Factories;
using IRManager.Persistance.DAO.Interfaces;
using IRManager.Persistance.Exceptions;
using System.Text.RegularExpressions;
using JALTANIX.Logging;

namespace IRManager
{
    /// <summary>
    /// Window use to modify naming of code
    /// </summary>
    public partial class LearningNameWindow : Window
    {
        private ILogger logger = new Logger(typeof(LearningNameWindow));
        #region Attributes

        #region _iRClass

        /// <summary>
        /// _iRClass
        /// </summary>
        /// <see cref="IRClass"/>
        private IRManager.Model.IRClass _iRClass;

        #endregion

        #endregion

        #region Constructors

        #region LearningNameWindow

        /// <summary>
        /// LearningNameWindow Constructor
        /// </summary>
        public LearningNameWindow(IRManager.Model.IRClass iRClass)
        {
            InitializeComponent();
            _iRClass = iRClass;
        }

        #endregion	

        #endregion

        #region Events Methods

        #region btnFinish_Click
        /// <summary>
        /// Save and close the window
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">RoutedEventArgs</param>
        private void btnFinish_Click(object sender, RoutedEventArgs e)
        {
            Next();
        }

        private void tbxName_KeyDown(object sender, KeyEventArgs e)
        {
            // Return acts like the Finish button.
            if (e.Key == Key.Return)
                Next();
        }

        /// <summary>
        /// we save the result and close the window if possible
        /// </summary>
        private void Next()
        {
            // Empty text does nothing and shows no message; whitespace-only text passes this test
            // and is stripped to empty below.
            if (tbxName.Text != "")
            {
                String cleanString = tbxName.Text;

                Regex reInvalidCharacters = new Regex(@"[^a-zA-Z0-9_-]");
                // Every character outside ASCII letters, digits, '_' and '-' is removed, e.g.
                // "Volume +" becomes "Volume".
                cleanString = reInvalidCharacters.Replace(cleanString, "");

                if (cleanString != "")
                {
                    // The name is set before saving, so the in-memory object keeps it even if the
                    // DAO rejects it as a duplicate.
                    _iRClass.Name = cleanString;

                    try
                    {
                        AbstractDAOFactory factory = AbstractDAOFactory.GetDAOFactory();
                        
                        IIRCodeDAO iRCodeDAO = factory.GetIRCodeDAO();
                        IIRGroupDAO iRGroupDAO = factory.GetIRGroupDAO();

                        // Number 0 marks an object not yet stored, so it is created; any other
                        // number updates the existing record.
                        if (_iRClass.Number == 0)
                        {
                            // The type check is exact, so an object of any other type reaches no
                            // DAO call and the window still closes.
                            if (_iRClass.GetType() == typeof(IRManager.Model.IRCode))
                            {
                                iRCodeDAO.Create(_iRClass as IRManager.Model.IRCode);
                            }
                            else 
                            {
                                if (_iRClass.GetType() == typeof(IRManager.Model.IRGroup))
                                    iRGroupDAO.Create(_iRClass as IRManager.Model.IRGroup);
                            }
                        }
                        else
                        {
                            if (_iRClass.GetType() == typeof(IRManager.Model.IRCode))
                            {
                                iRCodeDAO.Update(_iRClass as IRManager.Model.IRCode);
                            }
                            else 
                            {
                                if (_iRClass.GetType() == typeof(IRManager.Model.IRGroup))
                                    iRGroupDAO.Update(_iRClass as IRManager.Model.IRGroup);
                            }
                        }

                        // Reached only when no exception was thrown; exceptions other than the two
                        // duplicate ones propagate out of the handler.
                        this.Close();
                    }
                    catch (IRCodeAlreadyInDatabaseException irCodeADE)
                    {
                        MessageBox.Show(Messages.NameAlreadyInDatabase_Body, Messages.NameAlreadyInDatabase_Title, MessageBoxButton.OK, MessageBoxImage.Error);
                        logger.LogInfoMessage(irCodeADE.ToString());
                    }
                    catch (IRGroupAlreadyInDatabaseException iRGroupADE)
                    {
                        MessageBox.Show(Messages.NameAlreadyInDatabase_Body, Messages.NameAlreadyInDatabase_Title, MessageBoxButton.OK, MessageBoxImage.Error);
                        logger.LogInfoMessage(iRGroupADE.ToString());
                    }
                }
                else
                {
                    MessageBox.Show(Messages.NameIsEmpty_Body, Messages.NameIsEmpty_Title, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
        #endregion

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            tbxName.Text = _iRClass.Name;

            // Placing the caret at the end lets the user append to the existing name.
            tbxName.CaretIndex = tbxName.Text.Length;
        }
        #endregion		

    }// End LearningNameWindow
}// End namespace
