/*
 * Holds the state the shell window binds to: the React Native host it displays and a
 * splash-visibility flag that raises PropertyChanged whenever it is assigned. Both constructor
 * arguments are required.
 */
using System.ComponentModel;
using ReactNative.Modules.Core;
using System;
using SeldaNix.ApplicationCore.Interfaces;
using System.Windows;
using SeldaNix.ApplicationCore.DTOs;
using SeldaNix.ReactExtensions;

namespace SeldaNix.ViewModels
{
    public sealed class ShellViewModel : INotifyPropertyChanged
    {
        private readonly IApplicationManager applicationManager;
        /// <summary>
        /// Starts true, so the splash shows until something sets SplashVisibility to false.
        /// </summary>
        private bool isSplashVisible = true;

        public ShellViewModel(IApplicationManager applicationManager, ReactNativeHost reactNativeHost)
        {
            if (applicationManager == null)
            {
                throw new ArgumentNullException(nameof(applicationManager), "Failed to create shell view model");
            }

            this.applicationManager = applicationManager;

            if (reactNativeHost == null)
            {
                throw new ArgumentNullException(nameof(reactNativeHost), "Failed to create shell view model");
            }

            ReactNativeHost = reactNativeHost;

            LoadDefaultWindowConfiguration();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string info)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }
        
        public ReactNativeHost ReactNativeHost { get; }

        public bool SplashVisibility
        {
            get => isSplashVisible;
            // Notifies on every assignment, even when the value does not change.
            set
            {
                isSplashVisible = value;
                // The string must match the property name for bindings to update.
                NotifyPropertyChanged("SplashVisibility");
            }
        }

        private void LoadDefaultWindowConfiguration()
        {
        }
    }
}
