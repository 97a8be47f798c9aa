/*
 * Gathers the work that remains once an update is staged: file actions, external commands, the
 * main module's process IDs, a command to run at the end, and the updater files found in the
 * application folder. Callers build it with the four-argument constructor, add actions and
 * commands, and then serialize it. WriteXml writes the parts in a fixed order, and each file
 * action and each command goes through its own XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Dranefen.Update.Properties;
using System.IO;

namespace Dranefen.Update
{
    public sealed class PendingActions : IXmlSerializable
    {
        private bool executeWhenDone;
        private string commandToExecuteWhenDone;
        /// <summary>
        /// Paths of the files in the application folder that match the update-files wildcard,
        /// captured once at construction; this stays null after the parameterless constructor.
        /// </summary>
        private string[] pendingUpdaterFiles;
        private int[] mainModuleProcesIDs;
        private List<PendingFileAction> pendingActions = new List<PendingFileAction>();
        private List<ExternalCommand> pendingCommands = new List<ExternalCommand>();

        public PendingActions()
        {

        }

        public PendingActions(int[] mainModuleProcessIDs, string applicationPath, string commandToExecuteWhenDone, bool executeWhenDone)
        {
            this.commandToExecuteWhenDone = commandToExecuteWhenDone;
            this.mainModuleProcesIDs = mainModuleProcessIDs;
            this.executeWhenDone = executeWhenDone;

            // Directory.GetFiles searches only the top folder and not its subfolders. It throws if
            // applicationPath does not exist, so that failure happens during construction.
            this.pendingUpdaterFiles = Directory.GetFiles(applicationPath, Resources.UpdateFilesWildcard);
        }

        #region Public methods and properties

        public void AddPendingFileAction(PendingFileAction action)
        {
            pendingActions.Add(action);
        }

        public void AddPendingCommand(ExternalCommand command)
        {
            pendingCommands.Add(command);
        }

        /// <summary>
        /// Counts only the file actions; pending commands are not included.
        /// </summary>
        public int Count
        {
            get { return pendingActions.Count; }
        }

        public string CommandToExecuteWhenDone
        {
            get { return commandToExecuteWhenDone; }
        }

        public int[] MainModuleProcesIDs
        {
            get { return mainModuleProcesIDs; }
        }

        public bool ExecuteWhenDone
        {
            get { return executeWhenDone; }
        }

        #endregion

        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
        }

        public void WriteXml(XmlWriter writer)
        {
            XmlSerializer serializerPendingFileAction = new XmlSerializer(typeof(PendingFileAction));
            XmlSerializer serializerCommand = new XmlSerializer(typeof(ExternalCommand));

            writer.WriteStartElement(Resources.PendingUpdaterFiles);
            // When no file list exists the count is written as "0", so this element appears even
            // for an object built with the parameterless constructor.
            writer.WriteAttributeString(Resources.Count, pendingUpdaterFiles == null ? "0" : pendingUpdaterFiles.Length.ToString());
            if (pendingUpdaterFiles != null)
            {
                foreach (string file in pendingUpdaterFiles)
                {
                    writer.WriteElementString(Resources.PendingUpdaterFile, file);
                }
            }
            writer.WriteEndElement();

            writer.WriteStartElement(Resources.ExecuteWhenDone);
            writer.WriteValue(executeWhenDone);
            writer.WriteEndElement();

            writer.WriteStartElement(Resources.CommandToExecuteWhenDone);
            writer.WriteValue(commandToExecuteWhenDone);
            writer.WriteEndElement();

            // If there are no IDs, the whole process-ID element is left out rather than written
            // empty.
            if (mainModuleProcesIDs != null && mainModuleProcesIDs.Length > 0)
            {
                writer.WriteStartElement(Resources.MainModuleProcessIDs);
                foreach (int id in mainModuleProcesIDs)
                {
                    writer.WriteStartElement(Resources.MainModuleProcessID);
                    writer.WriteValue(id);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }

            // All file actions are written before all commands. For the IXmlSerializable
            // PendingFileAction, the serializer writes a root element and calls its WriteXml
            // inside it.
            foreach (PendingFileAction action in pendingActions)
            {
                serializerPendingFileAction.Serialize(writer, action);
            }

            // Each command is serialized from its public fields, with ExternalCommand as the
            // element name.
            foreach (ExternalCommand command in pendingCommands)
            {
                serializerCommand.Serialize(writer, command);
            }
        }

        #endregion
    }
}
