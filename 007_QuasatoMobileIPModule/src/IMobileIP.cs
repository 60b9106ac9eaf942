using System;

namespace Quasato.MobileIPModule
{
    /// <summary>
    /// This interface defines the methods for Mobile IP initialisation
    /// and stop.
    /// </summary>
    public interface IMobileIP : IDisposable
    {
        #region Methods

        /// <summary>
        /// Initializes the Mobile IP Component.This method is used to initialize the Mobile IP 
        /// Component and must be called prior the the call of Activate Method.
        /// </summary>
        /// <returns>An Integer indicating the result of the method call</returns>
        /// <remarks>
        /// The following contraints must be respected in order the Initialize method successfully executes :
        /// <list type="ordered">
        /// <listheader>
        /// <description>Constraint 1: the Mobile IP Component must be modeless,
        /// which means that Initialize and Uninitialize methods can be called any
        /// number of times in any order.
        /// </description>
        /// </listheader>
        /// </list>
        /// </remarks>
        long Initialize();

        /// <summary>
        /// Releases all resources allocated by the Mobile IP Component.
        /// </summary>
        /// <returns>An Integer indicating the result of the method call.</returns>
        long Uninitialize();

        #endregion

        #region Properties

        /// <summary>
        /// Gets if the Mobile IP Component has been already initialized using Initialize Method.
        /// </summary>
        bool IsInitialized
        {
            get;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Activates the mobile IP component.
        /// The Security association is computed from the HomeAgent and from
        /// the homeNet object, it can't be changed and therefore can't be part
        /// of the homeNet structure.
        /// This method must be used on an Initialize Mobile IP Component.
        /// </summary>
        /// <param name="homeNet">the parameter for the component</param>
        /// <remarks>
        /// The following contraints must be respected in order the Activate method successfully executes :
        /// <list type="ordered">
        /// <item>
        /// <description>Constraint 1: the Mobile IP Component must be modeless,
        /// which means that Activate and ByPass methods can be called any number 
        /// of times in any order.
        /// </description>
        /// </item>
        /// </list>
        /// </remarks>
        void Activate(HomeNetworkInfo homeNet);

        /// <summary>
        /// Stops the mobile ip component. Mobile ip is disabled in order to route
        /// packet on the normal ip route
        /// </summary>
        void ByPass();

        #endregion

        #region Properties

        /// <summary>
        /// Gets if the Mobile IP Component has been activated using Activate Method.
        /// </summary>
        bool IsActivated
        {
            get;
        }

        /// <summary>
        /// Event to retrieve the state of the MobileIP Component.
        /// Messages can cover information depending on the Mobile IP Component.
        /// </summary>
        EventHandler<MobileIpArgs> StatusChange
        {
            get;
            set;
        }

        #endregion
    }
}
