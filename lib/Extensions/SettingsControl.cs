using PelviNor;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Extensions
{
    /// <summary>
    /// Erweiterung eines <see cref="UserControl"/> um die Funktionalität als Einstellungsfenster.
    /// Hinzugefügt werden Methoden zur Schließung und zur Vermittlung der getroffenen Eingaben an einen <see cref="ActionListener"/>.
    /// Außerdem wird eine Variable zum Einstellen des Labeltexts hinzugefügt.
    /// </summary>
    public class SettingsControl : UserControl
    {
        /// <summary>
        /// Ein <see cref="ActionListener"/>  über den alle Enventmeldungen laufen.
        /// </summary>
        private ActionListener eventManager;

        private string description;
        private bool enabled;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Container components;

        /// <summary>
        /// Erstellt eine leere Instanz eines <see cref="SettingsControl"/>-Objektes.
        /// </summary>
        public SettingsControl()
        {
            // Required for Windows.Forms Class Composition Designer support
            InitializeComponent();
        }

        /// <summary>
        /// Initialisiert das Fenster.
        /// </summary>
        /// <param name="eventManager">Dieses <see cref="ActionListener"/> übernimmt die <see cref="CommandsAndStates"/>-
        /// und <see cref="Control"/>-Eingaben des Benutzers und leitet sie an  die anderen Instanzen weiter.</param>
        /// <param name="description">Der Text der im Rahmen dieses <see cref="SettingsControl"/>-Objektes gelten soll.</param>
        public virtual void Init(ActionListener eventManager, string description, DevManager manager)
        {
            Enable();
            this.eventManager = eventManager;
            this.description = description;
            MouseEnter += new EventHandler(MouseEntered);
        }

        /// <summary>
        /// Initialisiert das Fenster.
        /// </summary>
        /// <param name="eventManager">Dieses <see cref="ActionListener"/> übernimmt die <see cref="CommandsAndStates"/>- 
        /// und <see cref="Control"/>-Eingaben des Benutzers und leitet sie an  die anderen Instanzen weiter.</param>
        /// <param name="description">Der Text der im Rahmen dieses <see cref="SettingsControl"/>-Objektes gelten soll.</param>
        public virtual void Init(ActionListener eventManager, string description, object values)
        {
            Init(eventManager, description, (DevManager)null);
            Open(values);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SettingsControl
            // 
            this.Name = "SettingsControl";
            this.Size = new System.Drawing.Size(296, 312);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Übernimmt alle Eingaben.
        /// </summary>
        public virtual void Accept()
        {
            Apply();
        }

        /// <summary>
        /// Wendet gemachte Änderungen an. 
        /// Entspricht der Übernahme von Eingaben, ohne diese schließen zu müssen.
        /// </summary>
        public virtual void Apply()
        {

        }

        /// <summary>
        /// Verwirft alle Eingaben.
        /// </summary>
        public virtual void Cancel()
        {
        }

        /// <summary>
        /// Schließt die Oberfläche.
        /// </summary>
        public virtual void Close()
        {
            if (enabled)
            {
                Disable();
                eventManager.ActionPerformed();
            }
        }

        /// <summary>
        /// Ermittelt die aktuelle Textvariable des Tabs.
        /// </summary>
        /// <returns>Gibt den im Tab angezeigten Text zurück.</returns>
        public string GetText()
        {
            return description;
        }

        /// <summary>
        /// Öffnet die Oberfläche.
        /// </summary>
        public virtual void Open(object values)
        {
        }

        /// <summary>
        /// Ändert die Textvariable des Tabs.
        /// </summary>
        /// <param name="text">Der neue Text des Tabs.</param>
        public void SetText(String text)
        {
            description = text;
        }

        /// <summary>
        /// Schließt die Oberfläche und sendet einen Befehlscode zum <see cref="ActionListener"/>.
        /// </summary>
        /// <param name="code">Der Befehlscode der gesendet wird.</param>
        protected void Close(CommandsAndStates code)
        {
            if (enabled)
            {
                Disable();
                eventManager.ActionPerformed(code, (Control)null);
            }
        }

        /// <summary>
        /// Setzt <see cref="enabled"/> auf <value> false </value>.
        ///<para>
        /// Events von Objekten dieser Instanz dürfen nur bei aktiviertem <see cref="SettingsControl"/>
        /// gesendet werden sonst kann es unter anderem schon beim leichtesten
        /// Bewegen der Maus zu einer Endlosschleife kommen.
        /// </para>
        /// </summary>
        protected void Disable()
        {
            enabled = false;
        }

        /// <summary>
        /// Setzt <see cref="enabled"/> auf <value> true </value>.
        /// </summary>
        protected void Enable()
        {
            enabled = true;
        }

        /// <summary>
        /// Stellt fest ob der Tab aktiviert ist.
        /// </summary>
        /// <returns>Falls der Tab aktiviert ist <value> true </value> sonst<value> false </value> und
        /// der Tab legt sich schlafen.</returns>
        protected bool IsEnabled()
        {
            return enabled;
        }

        /// <summary>
        /// Setzt alle Einstellungen auf ihren Standardwert zurück.
        /// </summary>
        protected virtual void Reset()
        {

        }

        /// <summary>
        /// Sendet einen Befehlscode zum <see cref="ActionListener"/>.
        /// </summary>
        /// <param name="eventCode">Der Befehlscode der gesendet wird.</param>
        protected void Trigger(CommandsAndStates eventCode)
        {
            if (enabled)
                eventManager.ActionPerformed(eventCode, (Control)null);
        }

        /// <summary>
        /// Sendet einen Befehlscode mit integer-wert zum <see cref="ActionListener"/>.
        /// </summary>
        /// <param name="eventCode">Der Befehlscode der gesendet wird.</param>
        /// <param name="param">Der gesendete Integer wert.</param>
        protected void Trigger(CommandsAndStates eventCode, int param)
        {
            if (enabled)
                eventManager.ActionPerformed(eventCode, param);
        }

        /// <summary>
        /// Sendet einen Befehlscode mit boolean-wert zum <see cref="ActionListener"/>.
        /// </summary>
        /// <param name="eventCode">Der Befehlscode der gesendet wird.</param>
        /// <param name="param">Der gesendete Boolean wert.</param>
        protected void Trigger(CommandsAndStates eventCode, bool param)
        {
            if (enabled)
                eventManager.ActionPerformed(eventCode, param);
        }

        /// <summary>
        /// Übernimmt die Eingaben und schließt das Fenster.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Accept(object sender, EventArgs e)
        {
            Accept();
            Close();
        }

        /// <summary>
        /// Verwirft alle Eingaben und schließt das Fenster.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cancel(object sender, EventArgs e)
        {
            Cancel();
            Close();
        }

        /// <summary>
        /// Schließt das Fenster.
        /// </summary>
        public void Close(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Setzt alle Einstellungen auf ihren Standardwert zurück.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Reset(object sender, System.EventArgs e)
        {
            Reset();
        }

        /// <summary>
        /// Setzt den Fokus auf das Fenster.
        /// Falls beim Start eines anderen Fensters der Fokus auf dem Hauptfenster liegt, wird die Escape-Taste abgefragt.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void MouseEntered(object sender, System.EventArgs e)
        {
            Focus();
        }
    }
}
