using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;

namespace Selmetra.Calibration.Metcal.Fsc.Wizard {
	/// <summary>
	/// Class that contains utility methods for registering COM components.
	/// </summary>
	public class ComUtilities {
		#region Private Properties.

		// List that contains information about all of the registered COM components.
		private static List<RegisteredComponent> _components = new List<RegisteredComponent>();

		/// <summary>
		/// Property that sets and gets a value indicating the las error message.
		/// </summary>
		public static string LastErrorMessage { get; set; }

		// Used to hold the name of a reference component.
		private static string parentComponentName = string.Empty;

		// Used to hold an instance of a class.
		private static object currentInstance = null;
		#endregion

		#region Public Properties.

		/// <summary>
		/// Gets the list of registered components. Make sure the RegisterCOMObjects method is called prior to this property being invoked.
		/// </summary>
		public static List<RegisteredComponent> Components {
			get { return _components; }
		}
		#endregion

		#region Public Events.

		/// <summary>
		/// Event that is raised during component discovery. 
		/// </summary>
		public static event DiscoveryProgressEventHandler DiscoveryProgress = delegate { };

		/// <summary>
		/// Event that is raised after all components have been discovered. 
		/// </summary>
		public static event DiscoveryCompleteEventHandler DiscoveryComplete = delegate { };

		/// <summary>
		/// Event that is raised after a COM component has been successfully written to the definition file.
		/// </summary>
		public static event WriteCOMComponentSuccessEventHandler WriteCOMComponentSuccess = delegate { };

		/// <summary>
		/// Event that is raised if writing a COM component to the definition file fails.
		/// </summary>
		public static event WriteCOMComponentFailedEventHandler WriteCOMComponentFailed = delegate { };

		/// <summary>
		/// Event that is raised when a component is being processed.
		/// </summary>
		public static event ProcessCOMComponentEventHandler ProcessCOMComponent = delegate { };
		#endregion

		#region Public Types.

		/// <summary>
		/// Method that retrieves a list of system data type names for use when registering COM components.
		/// </summary>
		/// <returns>A list of strings containing system data type names.</returns>
		public static List<string> SetupSystemDataTypes() {
			// Build a list of data types for use during component registration.
			List<string> dataTypes = new List<string> {	typeof (Int16).ToString(),
														typeof (Int32).ToString(),
														typeof (Int64).ToString(),
														typeof (UInt16).ToString(),
														typeof (UInt32).ToString(),
														typeof (UInt64).ToString(),
														typeof (Char).ToString(), 
														typeof (Byte).ToString(), 
														typeof (SByte).ToString(), 
														typeof (Single).ToString(), 
														typeof (double).ToString(),
														typeof (IntPtr).ToString(),
														typeof (UIntPtr).ToString(),
														typeof (Object).ToString(),
														typeof (Boolean).ToString(),
														typeof (DateTime).ToString(),
														typeof (Decimal).ToString(),
														typeof (void).ToString(),
														typeof (string).ToString()
													};

			// Sort the list for proper display.
			dataTypes.Sort();

			// Return the resulting list.
			return dataTypes;
		}

		/// <summary>
		/// Method that iterates the registry in search of COM compliant objects.
		/// </summary>
		public static void DiscoverRegisteredCOMObjects() {
			// Clear the held list of components.
			_components.Clear();

			try {
				// Get the root key for finding all registered COM classes. The root "CLSID" key contains subkeys that
				// contain component (class) names as well as the file path/name of the supporting files for the class.
				RegistryKey keyClsId = null;
				RegistryKey keyClsIdChild = null;
				// ComUtilConsts.ClsId is read under HKEY_CLASSES_ROOT, so the list combines
				// machine and per-user class registrations as the registry view presents them.
				RegistryKey keyClsidRoot = Registry.ClassesRoot.OpenSubKey(ComUtilConsts.ClsId);

				// Get an array of all subkey names in the CLSID key.
				// Subkeys are self-defined component names such as, {00000307-0000-0010-8000-00AA006D2EA4}.
				string[] subKeyNames = keyClsidRoot.GetSubKeyNames();

				// Iterate the sub keys in the CLSID key.
				for (int nameIndex = 0; nameIndex < subKeyNames.Length; nameIndex++) {
					// Raise the DiscoveryProgress event.
					DiscoveryProgress(null, new DiscoveryProgressEventArgs(nameIndex + 1, subKeyNames.Length));

					// If the subkey is not valid due to an error in the registry then skip it.
					if (subKeyNames[nameIndex].EndsWith("}") == false) {
						// Only class IDs in braces are kept, such as
						// {00000307-0000-0010-8000-00AA006D2EA4}. Other subkey names under CLSID
						// are skipped but still count toward the progress total.
						continue;
					}

					// Declare variables for the new RegisteredComponent.
					string componentDisplayName = string.Empty;
					string componentDisplayNameSource = string.Empty;
					string componentProgId = string.Empty;
					string componentProgIdSource = string.Empty;
					string componentFilename = string.Empty;
					string componentFilenameSource = string.Empty;

					// Attempt to open the key for the current subkey.
					try {
						// A key that cannot be opened is logged to the console and then treated
						// like a missing key. One bad entry does not stop discovery of the rest.
						keyClsId = keyClsidRoot.OpenSubKey(subKeyNames[nameIndex]);
					}
					catch (Exception ex) {
						// Not sure what happens here, but it doesn't seem to be important for our purposes so we can
						// write a console message or put a break point here and ignore it.
						Console.WriteLine("Exception: " + Utilities.GetFullExceptionMessage(ex));

						keyClsId = null;
					}

					// If the key is not null then continue processing it.
					if (keyClsId != null) {
						// Assign the name of the found data to the display name if it is not null.
						if (keyClsId.GetValue(string.Empty) != null) {
							// The unnamed default value of the class key supplies the display
							// name. A class with no default value is later dropped by the
							// three-field check.
							componentDisplayName = keyClsId.GetValue(string.Empty).ToString();
							componentDisplayNameSource = ComUtilConsts.Default;
						}

						// Go through the keys from the found subkey and get any values that we want to keep.
						foreach (string valueName in keyClsId.GetSubKeyNames()) {
							if (valueName.Equals(ComUtilConsts.TypeLib, StringComparison.CurrentCultureIgnoreCase)) {
								keyClsIdChild = keyClsId.OpenSubKey(valueName);

								// Assign the name of the found data to the display name if it is not null.
								if (keyClsId.GetValue(string.Empty) != null) {
									componentDisplayName = keyClsId.GetValue(string.Empty).ToString();
									componentDisplayNameSource = valueName;
								}

								keyClsIdChild.Close();
							}
							else if (valueName.Equals(ComUtilConsts.InProcServer32, StringComparison.CurrentCultureIgnoreCase)
									 || valueName.Equals(ComUtilConsts.LocalServer32, StringComparison.CurrentCultureIgnoreCase)) {
								keyClsIdChild = keyClsId.OpenSubKey(valueName);

								// Assign the name of the found data to the Component Filename.
								if (keyClsIdChild.GetValue(string.Empty) != null) {
									// The path is upper-cased so the extension test below matches
									// regardless of how the registry stores its case.
									componentFilename = keyClsIdChild.GetValue(string.Empty).ToString().ToUpper();
									componentFilenameSource = valueName;

									// Check to see if the Filename string contains an extension.
									if (!componentFilename.Contains(".EXE") && !componentFilename.Contains(".DLL")) {
										componentFilename = string.Empty;
										componentFilenameSource = string.Empty;
									}
								}

								keyClsIdChild.Close();
							}
							else if (valueName.Equals(ComUtilConsts.ProgId, StringComparison.CurrentCultureIgnoreCase)) {
								// A ProgID is taken only while no program ID has been found yet.
								// VersionIndependentProgID below overwrites without this test, so
								// the version-independent name wins whatever order the subkeys are
								// enumerated in.
								if (componentProgId.Equals(string.Empty)) {
									keyClsIdChild = keyClsId.OpenSubKey(valueName);

									// Assign the name of the found data to the Component ProgID/ActiveX Class
									if (keyClsIdChild.GetValue(string.Empty) != null) {
										componentProgId = keyClsIdChild.GetValue(string.Empty).ToString();
										componentProgIdSource = valueName;
									}

									keyClsIdChild.Close();
								}
							}
							else if (valueName.Equals(ComUtilConsts.VersionIndependentProgId, StringComparison.CurrentCultureIgnoreCase)) {
								keyClsIdChild = keyClsId.OpenSubKey(valueName);

								// Assign the name of the found data to the Component ProgID/ActiveX Class
								if (keyClsIdChild.GetValue(string.Empty) != null) {
									componentProgId = keyClsIdChild.GetValue(string.Empty).ToString();
									componentProgIdSource = valueName;
								}

								keyClsIdChild.Close();
							}
						}

						// Make sure the component display name, file name and program ID are not empty.
						if (!componentDisplayName.Equals(string.Empty) 
							&& !componentFilename.Equals(string.Empty)
							&& !componentProgId.Equals(string.Empty)) {
							// The *Source properties record which registry subkey each value came
							// from. ComUtilConsts.Default marks the class key's own default value.
							RegisteredComponent regCom = new RegisteredComponent(componentDisplayName, componentProgId, componentFilename) {
								FriendlyNameSource = componentDisplayNameSource,
								FileNameSource = componentFilenameSource,
								ComponentNameSource = componentProgIdSource
							};

							// Add the component to the master list.
							_components.Add(regCom);
						}

						keyClsId.Close();
						keyClsId = null;
					}
				}

				keyClsidRoot.Close();
				keyClsidRoot = null;
			}
			finally {
				// DiscoveryComplete is raised from finally, so listeners are notified even when
				// the enumeration throws. The count then covers only the components added before
				// the failure, and the exception still propagates.
				DiscoveryComplete(null, new DiscoveryCompleteEventArgs(_components.Count));
			}
		}

		/// <summary>
		/// Method that attempts to create an instance of the specified COM component.
		/// </summary>
		/// <param name="name">Name of the component for which an instance will be created.</param>
		/// <returns>The object created or null if an error is encountered.</returns>
		public static object CreateInstance(string name) {
			LastErrorMessage = string.Empty;
			object instance;
			Type type;

			// Create an type instance from the COM component name.
			try {
				// GetTypeFromProgID returns null for an unregistered ProgID rather than throwing.
				// Both outcomes are handled below, and each sets LastErrorMessage and returns
				// null.
				type = Type.GetTypeFromProgID(name);
			}
			catch (Exception ex) {
				LastErrorMessage = string.Format("An exception occurred while attempting to get the type information for the '{0}' component. \n\n{1}",
												name, Utilities.GetFullExceptionMessage(ex));

				return null;
			}

			// Make sure the type instance is valid.
			if (type == null) {
				LastErrorMessage = string.Format("Failed to get the type information for the '{0}' component. ", name);

				return null;
			}

			// Create the COM instance.
			try {
				// Activator.CreateInstance starts the registered server for the COM class. For a
				// LocalServer32 component this may launch a separate process.
				instance = Activator.CreateInstance(type);
			}
			catch (Exception ex) {
				LastErrorMessage = string.Format("An exception occurred while attempting to create an instance of the '{0}' component. \n\n{1}",
													name, Utilities.GetFullExceptionMessage(ex));

				return null;
			}

			// If the COM object instance is null then return null.
			if (instance == null) {
				LastErrorMessage = string.Format("Failed to create an instance of the '{0}' component. ", name);

				return null;
			}

			return instance;
		}

		/// <summary>
		/// Method that attempts to get a reference to a subcomponent from a parent object.
		/// </summary>
		/// <param name="instance">Object that is the assumed parent of the subcomponent.</param>
		/// <param name="propName">Name for the subcomponent property.</param>
		/// <param name="arguments">Arguments that will be used to get a reference to the subcomponent.</param>
		/// <returns>A reference to the subcomponent or null if an error occurs.</returns>
		public static object HandleSubComponentByInvokeMember(object instance, string propName, string arguments) {
			LastErrorMessage = string.Empty;
			ArrayList paramValues = null;

			try {
				paramValues = GetCOMParams(arguments);
			}
			catch (Exception ex) {
				LastErrorMessage = string.Format("An exception occurred while attempting to get the arguments for the '{0}' property.\n\n{1}", 
												propName, Utilities.GetFullExceptionMessage(ex));

				return null;
			}

			object refResult = null;

			// Get the property.
			try {
				// The parsed arguments are passed as property index arguments, so an empty
				// argument string reads a plain property.
				refResult = instance.GetType().InvokeMember(propName, BindingFlags.GetProperty, null, instance, paramValues.ToArray());
			}
			catch (Exception ex) {
				LastErrorMessage = string.Format("Unable to get a reference to the component '{0}'.\n\n{1}", propName, Utilities.GetFullExceptionMessage(ex));

				return refResult;
			}

			return refResult;
		}

		/// <summary>
		/// Method that attempts to get/set properties on a parent COM object.
		/// </summary>
		/// <param name="xmlDefinitionFile">Name (including path) of the XML definition file.</param>
		/// <param name="instance">COM object that is assumed to be the parent of the property.</param>
		/// <param name="componentName">Name of the assumed parent COM object.</param>
		/// <param name="propName">Name of the property.</param>
		/// <param name="arguments">Arguments that will be used to invoke the property.</param>
		/// <param name="readProperty">Indicates whether the property is being read or set.</param>
		/// <param name="value">Value that was read or is to be set.</param>
		/// <returns>true or false depending on the success of the operation.</returns>
		public static bool HandlePropertyByInvokeMember(string xmlDefinitionFile, object instance, string componentName,
														string propName, string arguments, bool readProperty, ref object value) {
			// Make sure the property is defined in the assumed component in the definition file.
			if (Component.GetProperty(xmlDefinitionFile, ComponentType.COM, componentName, propName) == null) {
				// The property must already be in the definition file for this component. A
				// component that has not been written yet therefore fails here before any COM
				// call.
				LastErrorMessage = string.Format("Unable to locate the '{0}' property definition for the '{1}' component in the definition file. Make sure the definition file has been updated.", propName, componentName);

				return false;
			}

			// Get the values to use as arguments during the property call.
			ArrayList paramValues = null;

			try {
				paramValues = GetCOMParams(arguments);
			}
			catch (Exception ex) {
				LastErrorMessage = string.Format("An exception occurred while attempting to get argument values for the '{0}' property.\n\n{1}", propName, Utilities.GetFullExceptionMessage(ex));

				return false;
			}

			// Reads store the result in value. Writes leave value unchanged.
			if (readProperty) {
				// Get the property value.
				try {
					object result = instance.GetType().InvokeMember(propName, BindingFlags.GetProperty, null, instance, paramValues.ToArray());

					value = result;
				}
				catch (Exception ex) {
					LastErrorMessage = string.Format("An exception occurred while attempting to get the value of the '{0}' property.\n\n{1}", propName, Utilities.GetFullExceptionMessage(ex));

					return false;
				}
			}
			else {
				// Set the property value.
				paramValues.Add(value);

				try {
					instance.GetType().InvokeMember(propName, BindingFlags.SetProperty, null, instance, paramValues.ToArray());
				}
				catch (Exception ex) {
					LastErrorMessage = string.Format("An exception occurred while attempting to set the value of the '{0}' property.\n\n{1}", propName, Utilities.GetFullExceptionMessage(ex));

					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Method that attempts to call methods of a parent COM object.
		/// </summary>
		/// <param name="xmlDefinitionFile">Name (including path) of the XML definition file.</param>
		/// <param name="instance">COM object that is assumed to be the parent of the method.</param>
		/// <param name="componentName">Name of the assumed parent COM object.</param>
		/// <param name="methodName">Name of the method.</param>
		/// <param name="arguments">Arguments that will be used to invoke the method.</param>
		/// <param name="returnValue">Value that is returned by the method call.</param>
		/// <returns>true or false depending on the success of the operation.</returns>
		public static bool HandleMethodByInvokeMember(string xmlDefinitionFile, object instance, string componentName,
														string methodName, string arguments, ref object returnValue) {
			LastErrorMessage = string.Empty;

			// Argument values are split only on commas, so a single value cannot itself contain a
			// comma, even inside quotes.
			char[] separators = { ',' };

			// Make sure the method is defined in the assumed component in the definition file.
			Method method = Component.GetMethod(xmlDefinitionFile, ComponentType.COM, componentName, methodName);

			if (method == null) {
				LastErrorMessage = string.Format("Unable to locate the '{0}' method definition for the '{1}' component in the definition file. Make sure the definition file has been updated.", methodName, componentName);

				return false;
			}

			// Get the types of each argument and create an array of types from it.
			Type[] paramTypes = null;
			ParameterModifier[] paramModifier = null;

			// paramTypes and paramModifier come from the method definition in the file, not from
			// the live object. Arguments are converted to the recorded types.
			method.GetArgumentTypeArray(out paramTypes, out paramModifier);

			// Extract the values to be passed as arguments from the method call..
			string[] args = arguments.Split(separators, StringSplitOptions.RemoveEmptyEntries);

			// Go through each argument and get a the value from it.
			ArrayList paramValues = new ArrayList();

			// Supplied values are matched by position to method.Arguments and paramTypes. The
			// first supplied value converts to the first declared argument, and so on.
			for (int index = 0; index < args.Length; index++) {
				// Get rid of quote definitions.
				args[index] = (args[index].Replace('"', ' ')).Trim();

				// Remember that the method is being called with a reference to the value (a pointer). Therefore use
				// the type name of the method argument and get get the type info for that name. Then take the type info
				// and use that when converting the string to the same non referenced datatype. In this case the type info
				// is trimmed by removing characters 32 (space char) and 38 (ampersand char).
				if (method.Arguments[index].ByRef) {
					// A by-reference type name ends in '&', for example "System.Int32&". Replacing
					// the '&' and trimming leaves "System.Int32", which Type.GetType can resolve
					// for the conversion.
					Type paramType = Type.GetType(paramTypes[index].ToString().Replace('&', ' ').Trim());

					paramValues.Add(Convert.ChangeType(args[index], paramType));
				}
				else {
					// Convert.ChangeType throws for text that does not fit the declared type, for
					// example "abc" for Int32. That exception is not caught here and reaches the
					// caller.
					paramValues.Add(Convert.ChangeType(args[index], paramTypes[index]));
				}
			}

			// Handle any optional arguments.
			if (args.Length < method.Arguments.Count) {
				for (int index = args.Length; index < method.Arguments.Count; index++) {
					if (method.Arguments[index].IsOptional) {
						// Missing.Value tells COM late binding to use the argument's default.
						paramValues.Add(System.Reflection.Missing.Value);
					}
					else {
						LastErrorMessage = string.Format("One or more non-optional arguments are missing. The '{0}' method takes {1} arguments but only {2} argument values were provided.", methodName, method.Arguments.Count, args.Length);

						return false;
					}
				}
			}

			// Create an array of the argument values.
			object[] values = paramValues.ToArray();

			// Invoke the method.
			try {
				object result;

				// paramModifier carries the by-reference flags, so COM can write back into values
				// for ByRef arguments.
				result = instance.GetType().InvokeMember(methodName, BindingFlags.InvokeMethod, null, instance, values, paramModifier, null, null);

				// The assignment to returnValue is the same in both branches. A void method leaves
				// returnValue null.
				if (result != null) {
					returnValue = result;
				}
				else {
					returnValue = null;
				}
			}
			catch (Exception ex) {
				LastErrorMessage = string.Format("An exception occurred while attempting to invoke the '{0}' method.\n\n{1}", methodName, Utilities.GetFullExceptionMessage(ex));

				return false;
			}

			return true;
		}

		/// <summary>
		/// Method that attempts to write COM component information to the definition file.
		/// </summary>
		/// <param name="xmlDefinitionFile">Name (including path) of the definition file.</param>
		/// <param name="component">COM component instance.</param>
		/// <param name="componentName">Name of the component.</param>
		/// <param name="description">Description of the component.</param>
		/// <param name="promptToSelect">Indicates whether the user should be prompted to select optional references before defining them.</param>
		/// <param name="checkProps">Indicates whether properties should be checked when resolving references that are optional.</param>
		/// <param name="checkMeths">Indicates whether methods should be checked when resolving references that are optional.</param>
		/// <param name="promptForArgs">Indicates whether the user should be promted for arguments before using them in property or method calls.</param>
		/// <param name="baseComponentName">Name of the parent component.</param>
		/// <param name="showSkipButton">Indicates whether the user should be presented with an option to cancel writing a component to the definition file.</param>
		public static void WriteCOMInfoToDefinitionFile(string xmlDefinitionFile, object component, string componentName, 
														string description, bool promptToSelect, bool checkProps,
														bool checkMeths, bool promptForArgs, string baseComponentName,
														bool showSkipButton) {
			// Get information about the specified component.
			Component comInfo = new Component();

			// Add subscriptions for component events.
			comInfo.WriteComponentSuccess += OnWriteComponentSuccess;
			comInfo.WriteComponentFailed += OnWriteComponentFailed;
			comInfo.ProcessComponent += OnProcessComponent;

			// Get the component information..
			try {
				// Component.Process reads the live instance. Any failure is rethrown with the
				// component name, so the caller sees one wrapped exception.
				comInfo.Process(ComponentType.COM, componentName, component, description);
			}
			catch (Exception ex) {
				throw new Exception(string.Format("An exception occurred while attempting to process COM component '{0}'", comInfo.Name), ex);
			}

			// Set the name of the parent component and instance.
			parentComponentName = baseComponentName;
			// These statics feed OnWriteComponentSuccess, which reports the parent name and
			// instance instead of the original event args. Each recursive call overwrites them, so
			// a success event describes the most recent call.
			currentInstance = component;

			// Write the component information to the file.
			bool result = comInfo.WriteComponent(xmlDefinitionFile);

			// If the write was a success then do sub components.
			if (result) {
				List<ReferenceType> referencedComponents = new List<ReferenceType>();

				// Figure out which components are not defined in the file already.
				foreach (ReferenceType refType in comInfo.DependentComponents) {
					// References already in the file are dropped here, so only undefined
					// subcomponents are offered or attempted.
					if (Component.IsDefined(xmlDefinitionFile, ComponentType.COM, refType.Name) == false) {
						referencedComponents.Add(refType);
					}
				}

				// Process any undefined components.
				if (referencedComponents.Count > 0) {
					List<string> componentsToDefine = new List<string>();

					// If the user wants to be provided a list of components to define then show the selection form.
					if (promptToSelect) {
						SelectComponents subcomponentPicker = new SelectComponents(comInfo.Name, referencedComponents,
																					promptToSelect, checkProps, checkMeths,
																					promptForArgs);
						// If the picker is not closed with OK, componentsToDefine stays empty.
						// Every pending reference is then reported as failed below.
						if (subcomponentPicker.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
							componentsToDefine = subcomponentPicker.SelectedComponents;

							// Preserve the setting for prompt to select.
							promptToSelect = subcomponentPicker.PromptToSelect;
							checkProps = subcomponentPicker.UseProperties;
							checkMeths = subcomponentPicker.UseMethods;
							promptForArgs = subcomponentPicker.PromptForArgs;
						}

						subcomponentPicker = null;
					}
					else {
						// Add all the names to the list.
						foreach (ReferenceType refComp in referencedComponents) {
							componentsToDefine.Add(refComp.Name);
						}
					}

					// Go through each component and attempt to define it..
					foreach (ReferenceType reference in referencedComponents) {
						// IsDefined is checked again because an earlier recursive write in this
						// loop may already have added this reference.
						if (componentsToDefine.Contains(reference.Name) == true && Component.IsDefined(xmlDefinitionFile, ComponentType.COM, reference.Name) == false) {
							// Get an instance for the sub component to try again.
							object subComInstance = CreateInstance(reference.Name);

							// If the instance is valid then check the component.
							if (subComInstance != null) {
								WriteCOMInfoToDefinitionFile(xmlDefinitionFile, subComInstance, reference.Name, string.Empty,
															 promptToSelect, checkProps, checkMeths, promptForArgs,
															 comInfo.Name, showSkipButton);

								// After a reference that could be created directly is written,
								// the loop moves on to the remaining references in this list.
								continue;
							}
							else {
								bool found = false;

								// If an instance can't be created the user may have chosen he wrong component from the list supplied by
								// the referencing component so check if the referenced component exists as a property of the referencing component.
								if (checkProps) {
									foreach (Property property in comInfo.Properties) {
										if ((property.DataType.ToString()).Contains(reference.Name)
											&& property.CanRead
											&& !property.Name.Equals("item", StringComparison.CurrentCultureIgnoreCase)) {
											// Get argument values for the property.
											string argValues = null;

											argValues = GetArbitraryArgumentValues((comInfo.Name), property.Name, 
																					property.DataType, property.Arguments,
																					promptForArgs, showSkipButton, true);

											// If the above returned null then the user chose to skip this property.
											if (argValues != null) {
												// Get the property reference.
												object subComReference = null;

												// property.CanRead is always true inside this
												// branch, so this call reads the property to obtain
												// the subcomponent reference.
												if (HandlePropertyByInvokeMember(xmlDefinitionFile, component, componentName, 
																				property.Name, argValues, property.CanRead, 
																				ref subComReference)) {
													if (subComReference != null) {
														// The reference obtained from the property is
														// written under the referenced type name, with this
														// component recorded as its parent.
														WriteCOMInfoToDefinitionFile(xmlDefinitionFile, subComReference,
																					reference.Name, string.Empty,
																					promptToSelect, checkProps, checkMeths,
																					promptForArgs, comInfo.Name,
																					showSkipButton);

														found = true;

														break;
													}
												}
											}
										}
									}
								}

								// If the component is not defined as a property of the referencing component then 
								// check to see if the reference is returned by a method call.
								if (checkMeths && !found) {
									foreach (Method method in comInfo.Methods) {
										// The method search needs an exact type-name match, while
										// the property search above accepts any type name that
										// contains the reference name.
										if ((method.ReturnDataType.ToString()) == reference.Name) {
											string argValues = null;

											argValues = GetArbitraryArgumentValues((comInfo.Name), method.Name,
																					method.ReturnDataType, method.Arguments, 
																					promptForArgs, showSkipButton,
																					false);

											// If the above returned null then the user chose to skip this property.
											if (argValues != null) {
												object subComReference = null;

												if (HandleMethodByInvokeMember(xmlDefinitionFile, component, componentName,
																				method.Name, argValues, ref subComReference)) {
													if (subComReference != null) {
														WriteCOMInfoToDefinitionFile(xmlDefinitionFile, subComReference,
																					reference.Name, string.Empty,
																					promptToSelect, checkProps, checkMeths,
																					promptForArgs, comInfo.Name,
																					showSkipButton);

														found = true;

														break;
													}
												}
											}
										}
									}
								}

								if (!found) {
									// The referenced component is not defined.
									OnWriteComponentFailed(new Component {Name = reference.Name}, null);
								}
							}
						}
						else if (Component.IsDefined(xmlDefinitionFile, ComponentType.COM, reference.Name) == false) {
							// The referenced component is not defined.
							OnWriteComponentFailed(new Component { Name = reference.Name }, null);
						}
					}
				}
			}
			else {
				// The write of this component failed, so none of its subcomponents are attempted.
				OnWriteComponentFailed(comInfo, new WriteComponentEventArgs(baseComponentName, null));
			}
		}

		/// <summary>
		/// Method that invokes a form to gather argument values and returns those values in the form of a comma separated string.
		/// </summary>
		/// <param name="compName">Assumed parent COM component.</param>
		/// <param name="propMethName">Name of a property or method.</param>
		/// <param name="dataType">Data type for the return value.</param>
		/// <param name="args">List of argument names and values.</param>
		/// <param name="promptForArgs">Indicates whether the user should be promted for arguments before using them in property or method calls.</param>
		/// <param name="showSkipButton">Indicates whether the user should be presented with an option to cancel writing a component to the definition file.</param>
		/// <param name="isProperty">Indicates whether the name provided is a property or a method.</param>
		/// <returns>A string of comma separated argument values.</returns>
		public static string GetArbitraryArgumentValues(string compName, string propMethName,
														Type dataType, List<Argument> args, bool promptForArgs,
														bool showSkipButton, bool isProperty) {
			string argValues = string.Empty;

			// If there are arguments, process them.
			if (args.Count > 0) {
				// The dialog is shown only when arguments exist. With no arguments an empty string
				// is returned, which callers treat as "call with no arguments", not as a skip.
				GetArgumentValues arbitraryArgValues = new GetArgumentValues(compName, propMethName, dataType, args,
																			 promptForArgs, showSkipButton, isProperty);

				arbitraryArgValues.ShowDialog();

				// If the user clicked cancel then return null.
				if (arbitraryArgValues.DialogResult == System.Windows.Forms.DialogResult.Cancel) {
					// Returning null signals a skip to the caller, unlike the empty string for no
					// arguments.
					return null;
				}

				// Build a comma separated string of argument values.
				foreach (Argument arg in args) {
					if (arg.DataType == typeof (string)) {
						// String values are quoted so that GetCOMParams keeps them as strings
						// instead of converting them to numbers.
						argValues += "\"" + arg.Value + "\",";
					}
					else {
						argValues += arg.Value + ",";
					}
				}

				// Get rid of the trailing comma.
				argValues = argValues.Substring(0, (argValues.Trim().Length - 1));
			}

			return argValues;
		}

		#endregion

		#region Private Methods.

		/// <summary>
		/// Method that converts a comma separated string of argument values to strongly typed list of values.
		/// </summary>
		/// <param name="paramList">Comma separated string of argument values.</param>
		/// <returns>List of strongly typed argument values.</returns>
		private static ArrayList GetCOMParams(string paramList) {
			ArrayList arrayList = new ArrayList();
			char[] separators = {','};

			// Values are typed from their text alone. "\"COM1\",2.5,3" yields the string COM1, the
			// double 2.5 and the int 3. Empty entries between commas are dropped.
			string[] arguments = paramList.Split(separators, StringSplitOptions.RemoveEmptyEntries);

			foreach (string argument in arguments) {
				// Any quote character makes the value a string. Quotes are replaced by spaces and
				// then trimmed, so inner spaces are kept.
				if (argument.Contains('\"')) {
					// Remove quotes and the trim.
					string arg = (argument.Replace('"', ' ')).Trim();

					arrayList.Add(arg);
				}
				else if (argument.Contains('.')) {
					// Try to convert the string to a double.
					arrayList.Add(Convert.ChangeType(argument, typeof (double), CultureInfo.InvariantCulture));
				}
				else {
					// Try to convert the string to an int.
					arrayList.Add(Convert.ChangeType(argument, typeof (int)));
				}
			}

			return arrayList;
		}

		/// <summary>
		/// Event processor for the ProcessComponent event.
		/// </summary>
		/// <param name="sender">Object that raised the event.</param>
		/// <param name="e">Event arguments.</param>
		private static void OnProcessComponent(object sender, ProcessComponentEventArgs e) {
			ProcessCOMComponent(sender, e);
		}

		/// <summary>
		/// Event processor for the WriteComponentSuccess event.
		/// </summary>
		/// <param name="sender">Object that raised the event.</param>
		/// <param name="e">Event arguments.</param>
		private static void OnWriteComponentSuccess(object sender, WriteComponentEventArgs e) {
			// The event args from the Component are replaced with the parent name and instance
			// saved by WriteCOMInfoToDefinitionFile.
			WriteCOMComponentSuccess(sender, new WriteComponentEventArgs(parentComponentName, currentInstance));
		}

		/// <summary>
		/// Event processor for the WriteComponentFailed event.
		/// </summary>
		/// <param name="sender">Object that raised the event.</param>
		/// <param name="e">Event arguments.</param>
		private static void OnWriteComponentFailed(object sender, WriteComponentEventArgs e) {
			WriteCOMComponentFailed(sender, e);
		}
		#endregion
	}

	/// <summary>
	/// Event arguments used for the DiscoveryProgress event.
	/// </summary>
	public class DiscoveryProgressEventArgs : EventArgs {
		/// <summary>
		/// Gets and sets the count.
		/// </summary>
		public int Count { get; set; }

		/// <summary>
		/// Gets and sets the total.
		/// </summary>
		public int Total { get; set; }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="count">Processed count.</param>
		/// <param name="total">Total number to process.</param>
		public DiscoveryProgressEventArgs(int count, int total) {
			Count = count;
			Total = total;
		}
	}

	/// <summary>
	/// Event arguments used for the DiscoveryComplete event.
	/// </summary>
	public class DiscoveryCompleteEventArgs : EventArgs {
		/// <summary>
		/// Gets and sets the number discovered.
		/// </summary>
		public int Count { get; set; }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="count">Number discovered.</param>
		public DiscoveryCompleteEventArgs(int count) {
			Count = count;
		}
	}

	internal sealed class ComUtilConsts {
		/// <summary>
		/// Constant string for the Default Type Library. The registry entry Default specifies the
		/// data type for the object.  In RegistryEntry instances, the Default value is stored in
		/// the EntryValue property and the type is set to the static field value RegValueKind.String.
		/// </summary>
		public const string Default = "default";

		/// <summary>
		/// Constant string for CLSID is a key that contains subkeys for all applications and components 
		/// on a computer that are assigned a Class ID (CLSID). This key provides mappings from CLSIDs 
		/// to in-process or inter-process servers. The CLSID key is a subkey of the HKEY_CLASSES_ROOT key.
		/// </summary>
		public const string ClsId = "CLSID";

		/// <summary>
		/// Constant string for TypeLib defines component copyright, title and path information
		/// </summary>
		public const string TypeLib = "TypeLib";

		/// <summary>
		/// Constant string for InProcServer32 defines a component filename.
		/// </summary>
		public const string InProcServer32 = "InProcServer32";

		/// <summary>
		/// Constant string for LocalServer32 defines a component filename.
		/// </summary>
		public const string LocalServer32 = "LocalServer32";

		/// <summary>
		/// Constant string for Component ProgID/ActiveX Class
		/// </summary>
		public const string ProgId = "ProgID";

		/// <summary>
		/// Constant string for alt Component ProgID/ActiveX Class
		/// </summary>
		public const string VersionIndependentProgId = "VersionIndependentProgID";
	}
}
