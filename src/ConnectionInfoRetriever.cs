/*
 * Finds the SQL connection attached to an editor text view and returns it as a
 * ZalrilioUIConnectionGroupInfo. GetConnectionInfo climbs from the text view to its window frame
 * through the COM site and service provider, then reads the frame's document view. When that view
 * is a SqlScriptEditorControl, its connection list is converted directly. If that call cannot bind
 * at runtime, the list is read by reflection instead and each entry is round-tripped through XML.
 * Any step that finds nothing returns null.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;
using log4net;
using Microsoft.SqlServer.Management.UI.VSIntegration.Editors;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;
using ZalriLio.SqlPrompt.Core.Logging;
using IServiceProvider = Microsoft.VisualStudio.OLE.Interop.IServiceProvider;

namespace ZalriLio.SQLQueryKeeper
{
    /// <summary>
    /// Holds one stream reader/writer, used only by the reflection fallback to parse each
    /// connection's XML back into a Zalrilio object.
    /// </summary>
    internal sealed class ConnectionInfoRetriever : IConnectionInfoRetriever
    {
        private static readonly ILog s_Logger = LogService.GetLogger(typeof(ConnectionInfoRetriever));
        private readonly UIConnectionInfoStreamReaderWriter _readerWriter;

        public ConnectionInfoRetriever()
        {
            _readerWriter = new UIConnectionInfoStreamReaderWriter();
        }

        public ZalrilioUIConnectionGroupInfo GetConnectionInfo(IVsTextView textView)
        {
            // A view that is not an IVsWindowPane becomes null here, and GetWindowFrameForPane
            // turns that into a null frame.
            var windowFrame = GetWindowFrameForPane(textView as IVsWindowPane);
            if (windowFrame == null)
            {
                s_Logger.Info("WindowFrameForPane was null");
                return null;
            }
            windowFrame.GetProperty((int)__VSFPROPID.VSFPROPID_DocView, out var docView);

            if (docView == null)
            {
                s_Logger.Info("DocView was null");
                return null;
            }

            return GetConnectionFromDocView(docView);
        }

        private static IVsWindowFrame GetWindowFrameForPane(IVsWindowPane pane)
        {
            // Only a pane that exposes IObjectWithSite has a site to ask for services, so any
            // other pane yields no frame.
            if (!(pane is IObjectWithSite objWithSite))
            {
                return null;
            }

            return GetServiceForSite(objWithSite, typeof(IVsWindowFrame), typeof(IVsWindowFrame)) as IVsWindowFrame;
        }

        private ZalrilioUIConnectionGroupInfo GetConnectionFromDocView(object view)
        {
            // Any other document view type is not a SQL editor and falls through to null.
            if (view is SqlScriptEditorControl e)
            {
                try
                {
                    // MissingMethodException is what .NET raises when this compiled call cannot
                    // bind to the ConnectionInfoList member at runtime.
                    return UIConnectionInfoConverterNew.Convert(e.ConnectionInfoList);
                }
                catch (MissingMethodException)
                {
                    var zalrilioUIConnectionGroupInfo = RecreateUIConnectionGroupInfo(e);
                    if (zalrilioUIConnectionGroupInfo == null)
                    {
                        // When the fallback also fails, the original binding exception is rethrown
                        // rather than hidden.
                        throw;
                    }
                    return zalrilioUIConnectionGroupInfo;
                }
            }

            return null;
        }

        private ZalrilioUIConnectionGroupInfo RecreateUIConnectionGroupInfo(SqlScriptEditorControl sqlScriptEditorControl)
        {
            try
            {
                // Reading the property by name avoids binding to its compile-time type; each
                // element is treated as a plain object.
                var connectionInfoList = (System.Collections.IList) sqlScriptEditorControl.GetType().GetProperty("ConnectionInfoList").GetValue(sqlScriptEditorControl);
                var result = new ZalrilioUIConnectionGroupInfo();
                foreach (var connectionInfo in connectionInfoList)
                {
                    using (var stream = new MemoryStream())
                    {
                        // Dropping the XML declaration leaves the stream holding only the
                        // connection element written by SaveToStream.
                        using (var writer = XmlWriter.Create(stream, new XmlWriterSettings() {OmitXmlDeclaration = true}))
                        {
                            var methodInfo = connectionInfo.GetType().GetMethod("SaveToStream");
                            if (methodInfo != null)
                            {
                                // The true argument is passed as SaveToStream's second parameter,
                                // matching the saveName flag used elsewhere.
                                methodInfo.Invoke(connectionInfo, new object[] {writer, true});
                            }
                            writer.Flush();
                            // Flushing and rewinding are needed so the reader starts at the first
                            // byte written rather than at the end.
                            stream.Position = 0;
                            using (var reader = XmlReader.Create(stream))
                            {
                                // Moves the reader onto the first node before LoadFromStream
                                // parses it.
                                reader.Read();
                                var zalrilioUIConnectionInfo = _readerWriter.LoadFromStream(reader);
                                result.Add(zalrilioUIConnectionInfo);
                            }
                        }
                    }
                }

                return result;
            }
            catch (Exception)
            {
                //Ignore as this is filling in blanks for previous failures.
                return null;
            }
        }

        /// <summary>
        /// Asks the site for its COM IServiceProvider and queries it for the given service,
        /// returning a managed object or null.
        /// </summary>
        private static object GetServiceForSite(IObjectWithSite site, Type serviceType, Type serviceInterfaceType)
        {
            IntPtr serviceProviderPtr;
            try
            {
                var guidIServiceProvider = typeof(IServiceProvider).GUID;
                site.GetSite(ref guidIServiceProvider, out serviceProviderPtr);
            }
            catch (ArgumentNullException)
            {
                return null;
            }

            if (serviceProviderPtr != IntPtr.Zero)
                try
                {
                    // GetObjectForIUnknown gives a runtime wrapper that holds its own reference,
                    // so the raw pointer can be released in the finally.
                    var serviceProvider = (IServiceProvider) Marshal.GetObjectForIUnknown(serviceProviderPtr);

                    var guidService = serviceType.GUID;
                    var guidInterface = serviceInterfaceType.GUID;

                    serviceProvider.QueryService(ref guidService, ref guidInterface, out var servicePointer);
                    if (servicePointer != IntPtr.Zero)
                        try
                        {
                            return Marshal.GetObjectForIUnknown(servicePointer);
                        }
                        finally
                        {
                            // Releases the reference QueryService added once the wrapper has been
                            // created, even if wrapping throws.
                            Marshal.Release(servicePointer);
                        }
                }
                finally
                {
                    Marshal.Release(serviceProviderPtr);
                }

            return null;
        }
    }
}
