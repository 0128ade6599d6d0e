/*
 * Runs as an installer step that, after installation, checks four required parameters and writes
 * them into two config templates next to the installed binaries. The AfterInstall handler reads
 * web.config and Users.config from the parent of the assembly's folder, fills their format
 * placeholders and overwrites each file. Install and Commit only call the base Installer.
 */
using System;
using System.Collections.Generic;
using System.Configuration.Install;
using System.ComponentModel;
using System.IO;
using System.Collections;
using System.Security;
using System.Security.Cryptography;
using System.Web.Security;
namespace InstallerLibrary
{
    /// <summary>
    /// RunInstaller(true) lets installer tooling such as InstallUtil or setup custom actions find
    /// this class.
    /// </summary>
    [RunInstaller(true)]
    public class InstallPanelDaemon : Installer
    {
        private System.ComponentModel.IContainer components;

        public InstallPanelDaemon()
        {
            InitializeComponent();
        }

        public override void Install(System.Collections.IDictionary stateSaver)
        {
            base.Install(stateSaver);
        }

        public override void Commit(System.Collections.IDictionary savedState)
        {
            base.Commit(savedState);
        }

        /// <summary>
        /// An InstallException thrown here fails the install; all checks run before any file is
        /// opened, so a missing parameter leaves both configs untouched.
        /// </summary>
        private void InstallPanelDaemon_AfterInstall(object sender, InstallEventArgs e)
        {
            if (Context.Parameters["AUTHUSER"] == null)
            {
                throw new InstallException("You must specify an Administrative User Name!");
            }
            if (Context.Parameters["AUTHPASS"] == null)
            {
                throw new InstallException("You must specify an Administrative Password!");
            }
            if ( Context.Parameters["ADMINUSER"] == null)
            {
                throw new InstallException("You must enter the system's administrator account!");
            }
            if (Context.Parameters["ADMINPASS"] == null)
            {
                throw new InstallException("You must enter the system's administrator password!");
            }
            string filtering = "disabled";
            // Only the exact string "1" enables filtering; "0", "true" or an absent parameter give
            // "disabled".
            if ( Context.Parameters["FILTERING"] != null && Context.Parameters["FILTERING"] == "1" )
            {
                filtering = "enabled";
            }

            // assemblypath is this DLL's full path, so C:\site\bin\Panel.dll gives _binpath
            // C:\site\bin and _wwwroot C:\site.
            string _binpath = System.IO.Path.GetDirectoryName(Context.Parameters["assemblypath"]);
            string _wwwroot = Directory.GetParent(_binpath).FullName;

            if (!File.Exists(_wwwroot + @"\web.config"))
            {
                throw new InstallException("Could not find your web.config file, please verify your installer");
            }

            if (!File.Exists(_wwwroot + @"\Users.config"))
            {
                throw new InstallException("Could not find your Users.config file, please verify your installer");
            }
            // read in the web config and update the panel login
            StreamReader _rdr = new StreamReader(_wwwroot + @"\web.config");
            // Both templates are read fully before any write, because the StreamWriter below
            // truncates web.config on open.
            string _oldconfig = _rdr.ReadToEnd();
            _rdr.Close();

            _rdr = new StreamReader(_wwwroot + @"\Users.config");
            string _oldusers = _rdr.ReadToEnd();
            _rdr.Close();

            System.IO.StreamWriter _file = new StreamWriter(_wwwroot + @"\web.config");
            // In web.config, {0} becomes the trimmed admin user, {1} the trimmed admin password
            // and {2} enabled or disabled; any literal brace must be doubled or string.Format
            // throws FormatException.
            _file.Write(string.Format(  _oldconfig, 
                                        Context.Parameters["ADMINUSER"].Trim(),
                                        Context.Parameters["ADMINPASS"].Trim(),
                                        filtering));
            _file.Flush();
            _file.Close();

            _file = new StreamWriter(_wwwroot + @"\Users.config");
            // Users.config takes {0} as the trimmed panel user and {1} as the SHA1 hex hash of the
            // password.
            _file.Write(string.Format(_oldusers, 
                                      Context.Parameters["AUTHUSER"].Trim(),
                                      FormsAuthentication.HashPasswordForStoringInConfigFile(Context.Parameters["AUTHPASS"],"SHA1") ));
            _file.Flush();
            _file.Close();
        }

        private void InstallPanelDaemon_AfterRollback(object sender, InstallEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The constructor calls this, so both handlers are attached before the installer runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.AfterRollback += new InstallEventHandler(this.InstallPanelDaemon_AfterRollback);
            this.AfterInstall += new InstallEventHandler(this.InstallPanelDaemon_AfterInstall);
        }
    }
}
