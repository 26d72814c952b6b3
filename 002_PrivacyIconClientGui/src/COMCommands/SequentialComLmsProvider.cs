/*
 * Runs calls into the management COM library one at a time on a single shared worker thread. It
 * merges identical pending requests and caches selected results for a few seconds. The provider
 * hands out wrappers around retrying command classes. Most wrapper getters package their COM call
 * as a ComAction and pass it to the static ComRunner, while setters and some getters call the
 * command class directly on the caller's thread. Execute queues the action, wakes the worker and
 * spins until its entry leaves the queue, then rethrows any failure. The worker completes the
 * oldest entry and every queued duplicate of it from one result.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using AMT_COM_InterfaceLib;
using PrivacyIconClientGui.Common;

namespace PrivacyIconClientGui.COMCommands
{
    public partial class SequentialComLmsProvider : ILmsProvider
    {
        /// <summary>
        /// Created once when the type initializes, which starts the worker thread. Every wrapper
        /// from every provider instance shares it, so all queued COM calls in the process run one
        /// after another on that one thread.
        /// </summary>
        private static readonly ComRunner Runner = new ComRunner();

        /// <summary>
        /// Stops the shared worker and blocks until it has exited. Afterwards Execute returns
        /// without running anything, so wrapped getters hand back the defaults their locals were
        /// initialized with.
        /// </summary>
        public static void Stop()
        {
            GetComRunner().StopRunner();
        }

        /// <summary>
        /// Single access point through which the nested wrapper classes reach the shared runner.
        /// </summary>
        protected static ComRunner GetComRunner()
        {
            return Runner;
        }

        /// <summary>
        /// Each call builds a new wrapper around a new retrying command object. All wrappers still
        /// funnel their queued calls into the same static runner.
        /// </summary>
        public IManageabilityCommands Get_Manageability_CommandsClass()
        {
            return new Manageability_CommandsClassWrapper(new Manageability_CommandsClassRetry());
        }

        public IPthiCommands Get_PTHI_CommandsClass()
        {
            return new PTHI_CommandsClassWrapper(new PTHI_CommandsClassRetry());
        }

        public IATDevice Get_AT_DeviceClass()
        {
            return new IATDevice_ClassWrapper(new AT_DeviceClassRetry());
        }

        /// <summary>
        /// The alert handler map lives in the wrapper instance, so a handler can only be removed
        /// through the same wrapper object that holds its entry.
        /// </summary>
        public IUnsAlert Get_UNSAlertClass()
        {
            return new IUnsAlert_ClassWraper(new UNSAlertClassRetry());
        }

        #region Runner 

        /// <summary>
        /// Keys used both to merge identical pending calls and to index the result cache, compared
        /// only for equality and by range. Commands that take a parameter add it to a base key, so
        /// each parameter value gets its own merge and cache slot. The *_LAST members mark the end
        /// of those reserved blocks.
        /// </summary>
        protected enum ApiId
        {
            /// <summary>
            /// The block 0–21 is indexed by the feature value: feature 4 becomes key 4. Feature
            /// values must stay within 0–21, or they reach keys that belong to other commands and
            /// would be merged and cached as those commands.
            /// </summary>
            MANAGEABILITY_COMMANDS_GET_THE_FEATURE_STATE = 0, // reserved values till MANAGEABILITY_COMMANDS_GET_THE_FEATURE_STATE_LAST
            MANAGEABILITY_COMMANDS_GET_THE_FEATURE_STATE_LAST = 21,
        
            MANAGEABILITY_COMMANDS_GET_CUSTOMER_TYPE = 22,
            MANAGEABILITY_COMMANDS_GET_PLATFORM_TYPE = 23,
            MANAGEABILITY_COMMANDS_GET_MANAGEABILITY_MODE = 24,
            MANAGEABILITY_COMMANDS_GET_PMC_VERSION = 25,

            PTHI_COMMANDS_GET_AMT_VERSION = 26,
            PTHI_COMMANDS_GET_LMS_VERSION = 27,
            PTHI_COMMANDS_GET_UPID_FEATURE_STATE = 28,
            PTHI_COMMANDS_GET_POWER_POLICY = 29,
            PTHI_COMMANDS_GET_CONFIGURATION_INFO = 30,
            /// <summary>
            /// These keys belong to the manageability wrapper even though they sit among the PTHI
            /// keys. Only uniqueness and the reserved blocks matter to the runner.
            /// </summary>
            MANAGEABILITY_COMMANDS_GET_FW_INFO = 31,
            MANAGEABILITY_COMMANDS_GET_MEASURED_BOOT_STATE = 32,
            MANAGEABILITY_COMMANDS_GET_CPU_BRAND = 33,

            PTHI_COMMANDS_GET_PROVISIONING_TLS_MODE = 34,
            PTHI_COMMANDS_GET_PROVISIONING_STATE = 35,
            PTHI_COMMANDS_GET_USER_INITIATED_ENABLED = 36,
            PTHI_COMMANDS_GET_WEB_UI_STATE = 37,
            PTHI_COMMANDS_GET_LAST_RESET_REASON = 38,
            PTHI_COMMANDS_GET_REDIRECTION_STATUS = 39,
            PTHI_COMMANDS_GET_SYSTEM_DEFENCE_STATUS = 40,
            /// <summary>
            /// GetNetworkSettings adds connectionType to this base, so connection type 0 uses key
            /// 41 and type 1 uses key 42. Both keys are named separately in the cache switch.
            /// </summary>
            PTHI_COMMANDS_GET_NETWORK_SETTINGS = 41, // reserved 2 values till PTHI_COMMANDS_GET_NETWORK_SETTINGS_LAST
            PTHI_COMMANDS_GET_NETWORK_SETTINGS_LAST = 42,
            PTHI_COMMANDS_GET_SYSTEM_UUID = 43,
            PTHI_COMMANDS_GET_KVM_REDIRECTION_STATE = 44,
            PTHI_COMMANDS_GET_SPRITE_LANGUAGE = 45,
            PTHI_COMMANDS_GET_SPRITE_PARAMETERS = 46,
            PTHI_COMMANDS_GET_USER_CONSENT_STATE = 47,
            PTHI_COMMANDS_GET_WLAN_LINK_INFO = 48,
            /// <summary>
            /// GetRedirectionSessionLinkTechnology adds the session type to this base: type 0 gives
            /// 49 and type 2 gives 51. CacheEnabledFor caches the whole block by range.
            /// </summary>
            PTHI_COMMANDS_GET_REDIRECTION_SESSION_LINK_TECHNOLOGY = 49, // reserved 3 values till PTHI_COMMANDS_GET_REDIRECTION_SESSION_LINK_TECHNOLOGY_LAST
            PTHI_COMMANDS_GET_REDIRECTION_SESSION_LINK_TECHNOLOGY_LAST  = 51,
            PTHI_COMMANDS_IS_REBOOT_AFTER_PROVISIONING_NEEDED = 52,
            PTHI_COMMANDS_GET_NETWORK_CONNECTION_STATUS = 53,
            PTHI_COMMANDS_GET_PROVISIONING_MODE = 54,
            PTHI_COMMANDS_GET_HECI_VERSION = 55,
            PTHI_COMMANDS_GET_SPRITE_ZOOM = 56,
            PTHI_COMMANDS_GET_CILA_FILTER_COLLECTION_SUBSCRIPTION_EXISTS = 57,
            PTHI_COMMANDS_GET_USER_INITIATED_POLICY_RULE_EXISTS = 58,
            PTHI_COMMANDS_GET_SNMP_EVENT_SUBSCRIBER_EXISTS = 59,

            /// <summary>
            /// The AT device wrapper uses this single key. Its audit-log call bypasses the runner
            /// and needs none.
            /// </summary>
            AT_DEVICE_GET_AT_DEVICE_INFO = 60
        }

        /// <summary>
        /// Owns the worker thread, the pending-call queue and the result cache. The queue, the
        /// cache and the id counter are touched only under _lock. The COM call itself also runs
        /// inside that lock, so while a call is in flight, Enqueue and every waiter's completion
        /// check block until it finishes.
        /// </summary>
        protected class ComRunner
        {
            /// <summary>
            /// Ready while the worker loops. Only StopRunner writes Stop and nothing sets Ready
            /// again, so a stopped runner stays stopped.
            /// </summary>
            private enum State
            {
                Ready, Stop
            };

            /// <summary>
            /// One unit of work supplied by a wrapper method. Run performs the COM call into the
            /// issuing caller's captured locals, and GetResult packs those locals into a tuple.
            /// SetResult unpacks such a tuple into a waiting caller's locals. The tuple type from
            /// GetResult must be exactly the type SetResult casts to, since the 'as' cast gives
            /// null on a mismatch.
            /// </summary>
            public class ComAction
            {
                public readonly ApiId ApiId;
                public readonly Action Run;
                public readonly Action<Object> SetResult;
                public readonly Func<Object> GetResult;

                /// <summary>
                /// Written by the worker under _lock when the call failed or was aborted, then
                /// rethrown by Execute on the caller's thread once the entry has left the queue.
                /// Null means the call completed normally.
                /// </summary>
                public Exception RunException = null;

                public ComAction(ApiId apiId, Action run, Action<Object> setResult, Func<Object> getResult)
                {
                    ApiId = apiId;
                    Run = run;
                    SetResult = setResult;
                    GetResult = getResult;
                }
            }

            /// <summary>
            /// Queue entry pairing a caller's action with the id that caller waits on.
            /// </summary>
            private class ApiCall
            {
                public readonly DateTime ArrivedAt = DateTime.Now;
                /// <summary>
                /// Unique within the runner, taken from _apiCallId. The waiter detects completion
                /// by this id vanishing from the queue, so two entries must never share it.
                /// </summary>
                public ulong Id;
                public readonly ComAction Action;

                public ApiCall(ComAction action, ulong id)
                {
                    Action = action;
                    Id = id;
                }
            }

            /// <summary>
            /// Volatile because callers read it in Execute and the worker reads it in its loop,
            /// both without holding _lock.
            /// </summary>
            private volatile State _state = State.Ready;
            /// <summary>
            /// A cached result is reused while its age is at most this many seconds. Age counts
            /// from the fetch, not from the last time the entry was served.
            /// </summary>
            private const int CacheValidForSec = 3;

            /// <summary>
            /// Auto-reset, so one Set wakes the worker once. Several Sets before the worker waits
            /// collapse into a single wake-up, which is enough because each wake-up drains the
            /// whole queue.
            /// </summary>
            private readonly AutoResetEvent _apiCallEnqueued = new AutoResetEvent(false);
            private readonly Thread _comThread;
            /// <summary>
            /// Pending calls in arrival order, with the head being the call currently processed.
            /// ProcessCall swaps in a new list instead of editing this one in place. An id's
            /// absence from the list is the completion signal its waiter polls for.
            /// </summary>
            private volatile List<ApiCall> _actions = new List<ApiCall>();

            /// <summary>
            /// Maps a key to the time of fetch and the result tuple. The same tuple object is
            /// passed to every caller's SetResult, which copies the values out into that caller's
            /// locals.
            /// </summary>
            private readonly Dictionary<ApiId, Tuple<DateTime, Object>> _cachedResults =
                new Dictionary<ApiId, Tuple<DateTime, object>>();

            private readonly Object _lock = new Object();
            /// <summary>
            /// Last id handed out. It is incremented before use, so the first call gets id 1.
            /// </summary>
            private ulong _apiCallId;

            /// <summary>
            /// Stop is set before the event is signaled, so a worker blocked in WaitOne sees it as
            /// soon as it wakes and leaves its loop. A worker that is mid-drain finishes the queue
            /// first. Join then holds the caller until the worker has also failed any leftover
            /// calls.
            /// </summary>
            internal void StopRunner()
            {
                Log.Info("StopRunner: request");
                // A repeated stop request returns here without signaling or joining again.
                if (_state == State.Stop)
                {
                    return;
                }

                _state = State.Stop;
                // Wakes the worker if it is blocked in WaitOne, so it can observe the new state.
                _apiCallEnqueued.Set();

                _comThread.Join();
                Log.Info("SequentialComLmsConsumer: ComThreadProc done");
            }

            /// <summary>
            /// The worker starts immediately, so it is running from the moment the static Runner
            /// field is initialized. It is created with the default foreground setting and runs
            /// until StopRunner ends its loop.
            /// </summary>
            public ComRunner()
            {
                Log.Info("SequentialComLmsConsumer: Before ComThreadProc start");
                _comThread = new Thread(ComThreadProc);
                _comThread.Start();
                Log.Info("SequentialComLmsConsumer: ComThreadProc is running");
            }

            /// <summary>
            /// Caches the whole feature-state block, the whole link-technology block and a fixed
            /// list of single keys. Every other key, such as sprite settings or provisioning mode,
            /// reaches COM on each pass. Duplicates queued at the same moment are still merged.
            /// </summary>
            private bool CacheEnabledFor(ApiId apiId)
            {
                if (apiId >= ApiId.MANAGEABILITY_COMMANDS_GET_THE_FEATURE_STATE &&
                    apiId <= ApiId.MANAGEABILITY_COMMANDS_GET_THE_FEATURE_STATE_LAST)
                {
                    return true;
                }

                if (apiId >= ApiId.PTHI_COMMANDS_GET_REDIRECTION_SESSION_LINK_TECHNOLOGY &&
                    apiId <= ApiId.PTHI_COMMANDS_GET_REDIRECTION_SESSION_LINK_TECHNOLOGY_LAST)
                {
                    return true;
                }

                switch (apiId)
                {
                    case ApiId.MANAGEABILITY_COMMANDS_GET_PLATFORM_TYPE:
                    case ApiId.MANAGEABILITY_COMMANDS_GET_CUSTOMER_TYPE:
                    case ApiId.MANAGEABILITY_COMMANDS_GET_CPU_BRAND:
                    case ApiId.MANAGEABILITY_COMMANDS_GET_MANAGEABILITY_MODE:
                    case ApiId.PTHI_COMMANDS_GET_PROVISIONING_STATE:
                    case ApiId.PTHI_COMMANDS_GET_WLAN_LINK_INFO:
                    case ApiId.PTHI_COMMANDS_GET_KVM_REDIRECTION_STATE:
                    case ApiId.PTHI_COMMANDS_GET_REDIRECTION_STATUS:
                    case ApiId.PTHI_COMMANDS_GET_USER_CONSENT_STATE:
                    case ApiId.PTHI_COMMANDS_GET_SYSTEM_UUID:
                    case ApiId.PTHI_COMMANDS_GET_AMT_VERSION:
                    case ApiId.PTHI_COMMANDS_GET_LAST_RESET_REASON:
                    case ApiId.MANAGEABILITY_COMMANDS_GET_FW_INFO:
                    // Both network-settings keys are listed one by one, so connection types 0 and
                    // 1 each keep their own cache entry.
                    case ApiId.PTHI_COMMANDS_GET_NETWORK_SETTINGS:
                    case ApiId.PTHI_COMMANDS_GET_NETWORK_SETTINGS_LAST:
                    case ApiId.PTHI_COMMANDS_GET_LMS_VERSION:
                    case ApiId.PTHI_COMMANDS_GET_POWER_POLICY:
                        return true;
                    default:
                        return false;
                }
            }

            /// <summary>
            /// Runs on the worker thread with the whole body under _lock. The call passed in is
            /// still the head of _actions, so the same loop that finishes duplicates also completes
            /// and removes it. Example: calls 7 and 9 want the AMT version and call 8 wants the LMS
            /// version. Processing 7 runs the COM call once, fills 7 and 9, and leaves only 8
            /// queued.
            /// </summary>
            private void ProcessCall(ApiCall currentCall)
            {
                Object result = null;
                Exception exception = null;
                // True only when this pass obtained the result from Run. A cache hit therefore
                // never refreshes the entry's timestamp.
                bool fetched = false;
                lock (_lock)
                {
                    // Only cacheable keys look for a stored entry. Any other key goes straight to
                    // the fetch below.
                    if (CacheEnabledFor(currentCall.Action.ApiId))
                    {
                        Tuple<DateTime, Object> previousCall;
                        if (_cachedResults.TryGetValue(currentCall.Action.ApiId, out previousCall))
                        {
                            DateTime cacheArrivedAt = previousCall.Item1;
                            Log.Info($"SequentialComLmsConsumer: CACHE HIT ApiId: {currentCall.Action.ApiId} at {cacheArrivedAt}");
                            // Example: an entry fetched at 10.0 s serves a call at 12.5 s (age
                            // 2.5). A call at 13.2 s (age 3.2) fetches again. A stale entry still
                            // logs CACHE HIT before falling through to the fetch.
                            if ((DateTime.Now - cacheArrivedAt).TotalSeconds <= CacheValidForSec)
                            {
                                Log.Info($"SequentialComLmsConsumer: VALID ApiId: {currentCall.Action.ApiId}");
                                result = previousCall.Item2;
                            }
                        }
                    }

                    // Fetch new result
                    if (result == null)
                    {
                        // Reached for uncached keys, missing entries and stale entries. Run fills
                        // the head caller's locals and GetResult packs them. An exception from
                        // either is wrapped with the key and shared by all merged callers instead
                        // of escaping and ending the worker.
                        Log.Info($"SequentialComLmsConsumer: CACHE MISS ApiId: {currentCall.Action.ApiId} with Id: {currentCall.Id}");
                        try
                        {
                            currentCall.Action.Run();
                            result = currentCall.Action.GetResult();
                            fetched = true;
                        }
                        catch (Exception e)
                        {
                            Log.Info($"SequentialComLmsConsumer: Exception: {e}");
                            exception = new Exception($"Failed to invoke ApiId: {currentCall.Action.ApiId}", e);                            
                        }
                    }

                    Log.Info($"SequentialComLmsConsumer: COMPLETE ApiId: {currentCall.Action.ApiId} with Id: {currentCall.Id}");

                    // Find pending calls for this action and complete them.
                    var newActions = new List<ApiCall>();
                    Log.Info($"SequentialComLmsConsumer: Pending calls in queue {_actions.Count}");
                    // Every entry with the head's key, the head included, receives the shared
                    // result or the shared exception and is dropped. All other entries are copied
                    // into the new list in their original order.
                    foreach (var action in _actions)
                    {
                        if (currentCall.Action.ApiId == action.Action.ApiId)
                        {
                            Log.Info($"SequentialComLmsConsumer: FOUND pending call with Id: {action.Id}");
                            Log.Info($"SequentialComLmsConsumer: SET RESULT to {result}");
                            if (exception == null)
                            {
                                // The head caller also gets SetResult, although its locals already
                                // hold these values from Run. In GetConfigurationInfo this still
                                // swaps the hash array for a copy.
                                action.Action.SetResult(result);
                            }
                            else
                            {
                                action.Action.RunException = exception;
                            }
                        }
                        else
                        {
                            newActions.Add(action);
                        }
                    }
                    // Replacing the list is what each waiter polls for. SetResult and RunException
                    // were applied earlier under the same lock, so a waiter that finds its id gone
                    // also sees its outcome.
                    _actions = newActions;

                    // Only a fresh, successful fetch of a cacheable key is stored. A failed fetch
                    // leaves any older entry as it was, and that entry ages out on its own
                    // schedule.
                    if (exception == null && fetched && CacheEnabledFor(currentCall.Action.ApiId))
                    {
                        Log.Info($"SET RESULT to {result}");
                        _cachedResults[currentCall.Action.ApiId] = new Tuple<DateTime, object>(DateTime.Now, result);
                    }
                }
            }

            /// <summary>
            /// Peeks at the oldest entry without removing it, because ProcessCall removes it
            /// together with its duplicates. The ref argument is written only when the queue holds
            /// something.
            /// </summary>
            private bool TryFetchCall(ref ApiCall call)
            {
                lock (_lock)
                {
                    if (_actions.Count == 0)
                    {
                        return false;
                    }
                    call = _actions[0];
                    return true;
                }
            }

            /// <summary>
            /// Sleeps until signaled, then processes calls until the queue is empty, so one signal
            /// can cover many enqueued calls. An exception escaping ProcessCall ends the loop after
            /// being logged, and the cleanup below runs exactly as it does after Stop.
            /// </summary>
            private void ComThreadProc()
            {
                try
                {
                    while (_state == State.Ready)
                    {
                        _apiCallEnqueued.WaitOne();
                        // Stop arrived while waiting: the loop exits without draining, and the
                        // cleanup fails whatever is still queued.
                        if (_state != State.Ready)
                        {
                            break;
                        }

                        ApiCall apiCall = null;

                        // A call enqueued after this loop saw an empty queue has already set the
                        // event. The next WaitOne then returns at once and picks it up.
                        while (TryFetchCall(ref apiCall))
                        {
                            ProcessCall(apiCall);
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Error($"SequentialComLmsConsumer: EXCEPTION: {e}");
                }

                // Every call still queued gets an "Aborted invocation" exception and the list is
                // emptied. That releases each waiter, and Execute rethrows the exception to it.
                lock (_lock)
                {
                    foreach (var action in _actions)
                    {
                        action.Action.RunException = new Exception($"Aborted invocation ApiId: {action.Action.ApiId}");
                    }
                    _actions.Clear();
                }

                Log.Info($"SequentialComLmsConsumer: DONE");
            }

            /// <summary>
            /// Blocking entry point used by the wrappers. It returns once the worker has completed
            /// this action, either on its own or merged with a duplicate, and throws the wrapped
            /// failure if there was one. On a stopped runner it returns at once without running the
            /// action or throwing.
            /// </summary>
            public void Execute(ComAction action)
            {
                if (_state == State.Stop)
                {
                    return;
                }

                ulong actionId = Enqueue(action);

                WaitForActionReady(actionId, action);
            }

            /// <summary>
            /// Assigns the id, appends the entry and signals the worker inside one lock, so ids
            /// increase in the same order as the queue.
            /// </summary>
            private ulong Enqueue(ComAction action)
            {
                ulong id = 0;
                lock (_lock)
                {
                    _apiCallId++;
                    id = _apiCallId;
                    _actions.Add(new ApiCall(action, id));
                    Log.Info($"SequentialComLmsProducer: Pending calls in queue {_actions.Count}");
                    _apiCallEnqueued.Set();
                }
                Log.Info($"SequentialComLmsProducer: ENQUEUED ApiId: {action.ApiId} with Id: {id}");
                return id;
            }

            /// <summary>
            /// Polls rather than blocking on a handle: each pass yields, then scans the queue under
            /// _lock for this id. The action is the caller's own object, and its RunException is
            /// read only after the worker has finished writing it.
            /// </summary>
            private void WaitForActionReady(ulong actionId, ComAction action)
            {
                bool notify;
                do
                {
                    // Sleep(0) gives up the rest of the time slice only when another thread is
                    // ready to run, so this loop keeps cycling until the id disappears.
                    Thread.Sleep(0);
                    notify = true;
                    lock (_lock)
                    {
                        foreach (var queueAction in _actions)
                        {
                            if (queueAction.Id == actionId)
                            {
                                notify = false;
                                break;
                            }
                        }
                    }
                } while (!notify); // Wait for the action to complete

                Log.Info($"SequentialComLmsProducer: Completed Id : {actionId}");
                if (action.RunException != null)
                {
                    throw action.RunException;
                }
            }
        }

        #endregion

        #region ManagementCommandsClass Wrapper

        /// <summary>
        /// Adapts the manageability COM class to IManageabilityCommands. Each queued getter presets
        /// locals to defaults and builds a ComAction whose Run fills them from COM. SetResult and
        /// GetResult move the values through a tuple, and after Execute the locals are cast to the
        /// interface types. The defaults are what a caller gets when the runner is stopped.
        /// </summary>
        private class Manageability_CommandsClassWrapper : IManageabilityCommands
        {
            private readonly Manageability_CommandsClassRetry _command;

            public Manageability_CommandsClassWrapper(Manageability_CommandsClassRetry command)
            {
                _command = command;
            }

            /// <summary>
            /// The feature value is both the key offset and the COM argument, so different features
            /// never share a merged result or a cache slot. Both enum conversions are numeric
            /// casts: LmsFeatures and FEATURES must share numbering, and so must LmsFeatureState
            /// and FEATURE_STATE.
            /// </summary>
            public void GetTheFeatureState(LmsFeatures feature, out LmsFeatureState featureState)
            {
                FEATURE_STATE featureStateExt = FEATURE_STATE.FEATURE_UNKNOWN;
                {
                    // Adding the int to an ApiId yields another ApiId: feature value 2 gives key
                    // 2.
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.MANAGEABILITY_COMMANDS_GET_THE_FEATURE_STATE + (int) feature,
                        () => { _command.GetTheFeatureState((FEATURES) feature, out featureStateExt); },
                        (o) =>
                        {
                            Tuple<FEATURE_STATE> call = o as Tuple<FEATURE_STATE>;
                            featureStateExt = call.Item1;
                        },
                        () => { return new Tuple<FEATURE_STATE>(featureStateExt); });
                    GetComRunner().Execute(action);
                }

                featureState = (LmsFeatureState)featureStateExt;
            }

            /// <summary>
            /// Calls the command class directly on the caller's thread, with no queuing, merging or
            /// caching.
            /// </summary>
            public void GetFeaturesState(out short[] featureStates)
            {
                _command.GetFeaturesState(out featureStates);
            }

            /// <summary>
            /// Cached key: callers within three seconds of a fetch get the stored value without a
            /// COM call. CUSTOMER_TYPE_OTHER comes back if the runner is stopped.
            /// </summary>
            public void GetCustomerType(out LmsCustomerType customerType)
            {
                CUSTOMER_TYPE customerTypeExt = CUSTOMER_TYPE.CUSTOMER_TYPE_OTHER;
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.MANAGEABILITY_COMMANDS_GET_CUSTOMER_TYPE,
                        () => { _command.GetCustomerType(out customerTypeExt); },
                        (o) =>
                        {
                            Tuple<CUSTOMER_TYPE> call = o as Tuple<CUSTOMER_TYPE>;
                            customerTypeExt = call.Item1;
                        },
                        () => { return new Tuple<CUSTOMER_TYPE>(customerTypeExt); });
                    GetComRunner().Execute(action);
                }

                // Numeric cast, so the two customer-type enums must keep matching values.
                customerType = (LmsCustomerType)customerTypeExt;
            }

            /// <summary>
            /// Cached key. Tuple.Create below builds the same Tuple&lt;PLATFORM_TYPE&gt; that
            /// SetResult casts to.
            /// </summary>
            public void GetPlatformType(out LmsPlatformType platformType)
            {
                PLATFORM_TYPE platformTypeExt = PLATFORM_TYPE.PLATFORM_TYPE_NONE;
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.MANAGEABILITY_COMMANDS_GET_PLATFORM_TYPE,
                        () => { _command.GetPlatformType(out platformTypeExt); },
                        (o) =>
                        {
                            Tuple<PLATFORM_TYPE> call = o as Tuple<PLATFORM_TYPE>;
                            platformTypeExt = call.Item1;
                        },
                        () => { return Tuple.Create(platformTypeExt); });
                    GetComRunner().Execute(action);
                }

                platformType = (LmsPlatformType)platformTypeExt;
            }

            /// <summary>
            /// Cached key. MANAGEABILITY_MODE_NETWORK is the value returned when the runner is
            /// stopped.
            /// </summary>
            public void GetManageabilityMode(out LmsManageabilityMode manageabilityMode)
            {
                MENAGEABILTY_MODE manageabilityModeExt = MENAGEABILTY_MODE.MANAGEABILITY_MODE_NETWORK;
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.MANAGEABILITY_COMMANDS_GET_MANAGEABILITY_MODE,
                        () => { _command.GetMenageabiltyMode(out manageabilityModeExt); },
                        (o) =>
                        {
                            Tuple<MENAGEABILTY_MODE> call = o as Tuple<MENAGEABILTY_MODE>;
                            manageabilityModeExt = call.Item1;
                        },
                        () => { return new Tuple<MENAGEABILTY_MODE>(manageabilityModeExt); });
                    GetComRunner().Execute(action);
                }

                manageabilityMode = (LmsManageabilityMode)manageabilityModeExt;
            }

            /// <summary>
            /// All four values share one cached key and one tuple, so a caller always gets values
            /// from a single COM call. The item order in Tuple.Create must match the order
            /// SetResult reads them.
            /// </summary>
            public void GetFWInfo(out string mebxVersion, out uint biosBootState, out bool cryptoFuseEnabled,
                out bool localFWupdateEnabled)
            {
                string mebxVersionExt = "";
                UInt32 biosBootStateExt = 0;
                bool cryptoFuseEnabledExt = false;
                bool localFWupdateEnabledExt = false;
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.MANAGEABILITY_COMMANDS_GET_FW_INFO,
                        () => { _command.GetFWInfo(out mebxVersionExt, out biosBootStateExt, out cryptoFuseEnabledExt, out localFWupdateEnabledExt); },
                        (o) =>
                        {
                            Tuple<String, uint, bool, bool> call = o as Tuple<String, uint, bool, bool>;
                            mebxVersionExt = call.Item1;
                            biosBootStateExt = call.Item2;
                            cryptoFuseEnabledExt = call.Item3;
                            localFWupdateEnabledExt = call.Item4;
                        },
                        () => { return Tuple.Create(mebxVersionExt, biosBootStateExt, cryptoFuseEnabledExt, localFWupdateEnabledExt); });
                    GetComRunner().Execute(action);
                }

                mebxVersion = mebxVersionExt;
                biosBootState = biosBootStateExt;
                cryptoFuseEnabled = cryptoFuseEnabledExt;
                localFWupdateEnabled = localFWupdateEnabledExt;
            }

            /// <summary>
            /// Not in the cache list: each pass that is not merged with a queued duplicate reaches
            /// COM.
            /// </summary>
            public void GetPmcVersion(out string pmcVersion)
            {
                string pmcVersionExt = "";
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.MANAGEABILITY_COMMANDS_GET_PMC_VERSION,
                        () => { _command.GetPMCVersion(out pmcVersionExt); },
                        (o) =>
                        {
                            Tuple<String> call = o as Tuple<String>;
                            pmcVersionExt = call.Item1;
                        },
                        () => { return new Tuple<String>(pmcVersionExt); });
                    GetComRunner().Execute(action);
                }

                pmcVersion = pmcVersionExt;
            }

            /// <summary>
            /// Uncached. The runner only merges this call with duplicates already queued, and false
            /// is returned when the runner is stopped.
            /// </summary>
            public void GetMeasuredBootState(out bool measuredBootState)
            {
                bool measuredBootStateExt = false;
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.MANAGEABILITY_COMMANDS_GET_MEASURED_BOOT_STATE,
                        () => { _command.IsMeasuredBootState(out measuredBootStateExt); },
                        (o) =>
                        {
                            Tuple<bool> call = o as Tuple<bool>;
                            measuredBootStateExt = call.Item1;
                        },
                        () => { return new Tuple<bool>(measuredBootStateExt); });
                    GetComRunner().Execute(action);
                }
                measuredBootState = measuredBootStateExt;
            }

            /// <summary>
            /// The short from COM is cast straight to LmsCpuBrand. A value with no named member
            /// passes through as that raw number.
            /// </summary>
            public void GetCpuBrand(out LmsCpuBrand cpuBrand)
            {
                short cpuBrandExt = 0;
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.MANAGEABILITY_COMMANDS_GET_CPU_BRAND,
                        () => { _command.GetCPUBrand(out cpuBrandExt); },
                        (o) =>
                        {
                            Tuple<short> call = o as Tuple<short>;
                            cpuBrandExt = call.Item1;
                        },
                        () => { return new Tuple<short>(cpuBrandExt); });
                    GetComRunner().Execute(action);
                }
                cpuBrand = (LmsCpuBrand)cpuBrandExt;
            }
        }

        #endregion

        #region PthiCommandsClass Wrapper

        /// <summary>
        /// Same queued-getter pattern as the manageability wrapper. Methods that change state,
        /// open, close or terminate sessions, or fetch the IPv6, PSR and entitlement data call the
        /// command class directly.
        /// </summary>
        private class PTHI_CommandsClassWrapper : IPthiCommands
        {
            private readonly PTHI_CommandsClassRetry _command;

            public PTHI_CommandsClassWrapper(PTHI_CommandsClassRetry command)
            {
                _command = command;
            }

            /// <summary>
            /// Cached key. The empty string is returned if the runner is stopped.
            /// </summary>
            public void GetAmtVersion(out string amtVersion)
            {
                string amtVersionExt = "";
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.PTHI_COMMANDS_GET_AMT_VERSION,
                        () => { _command.GetAMTVersion(out amtVersionExt); },
                        (o) =>
                        {
                            Tuple<String> result = o as Tuple<String>;
                            amtVersionExt = result.Item1;
                        },
                        () => { return new Tuple<String>(amtVersionExt); });
                    GetComRunner().Execute(action);
                }

                amtVersion = amtVersionExt;
            }

            /// <summary>
            /// Cached key, separate from the AMT version.
            /// </summary>
            public void GetLmsVersion(out string lmsVersion)
            {
                string lmsVersionExt = "";
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.PTHI_COMMANDS_GET_LMS_VERSION,
                        () => { _command.GetLMSVersion(out lmsVersionExt); },
                        (o) =>
                        {
                            Tuple<String> result = o as Tuple<String>;
                            lmsVersionExt = result.Item1;
                        },
                        () => { return new Tuple<String>(lmsVersionExt); });
                    GetComRunner().Execute(action);
                }

                lmsVersion = lmsVersionExt;
            }

            /// <summary>
            /// Uncached: every unmerged call reaches COM.
            /// </summary>
            public void GetHeciVersion(out string heciVersion)
            {
                string heciVersionExt = "";
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.PTHI_COMMANDS_GET_HECI_VERSION,
                        () => { _command.GetHeciVersion(out heciVersionExt); },
                        (o) =>
                        {
                            Tuple<String> result = o as Tuple<String>;
                            heciVersionExt = result.Item1;
                        },
                        () => { return new Tuple<String>(heciVersionExt); });
                    GetComRunner().Execute(action);
                }

                heciVersion = heciVersionExt;
            }

            /// <summary>
            /// Uncached, unlike the provisioning state below.
            /// </summary>
            public void GetProvisioningMode(out short provisioningMode)
            {
                short provisioningModeExt = 0;
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.PTHI_COMMANDS_GET_PROVISIONING_MODE,
                        () => { _command.GetProvisioningMode(out provisioningModeExt); },
                        (o) =>
                        {
                            Tuple<short> call = o as Tuple<short>;
                            provisioningModeExt = call.Item1;
                        },
                        () => { return new Tuple<short>(provisioningModeExt); });
                    GetComRunner().Execute(action);
                }

                provisioningMode = provisioningModeExt;
            }

            public void GetProvisioningTlsMode(out short provisioningTlsMode)
            {
                short provisioningTlsModeExt = 0;
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.PTHI_COMMANDS_GET_PROVISIONING_TLS_MODE,
                        () => { _command.GetProvisioningTlsMode(out provisioningTlsModeExt); },
                        (o) =>
                        {
                            Tuple<short> call = o as Tuple<short>;
                            provisioningTlsModeExt = call.Item1;
                        },
                        () => { return new Tuple<short>(provisioningTlsModeExt); });
                    GetComRunner().Execute(action);
                }

                provisioningTlsMode = provisioningTlsModeExt;
            }

            /// <summary>
            /// Cached key, so a state change can take up to three seconds to show here.
            /// </summary>
            public void GetProvisioningState(out short provisioningState)
            {
                short provisioningStateExt = 0;
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.PTHI_COMMANDS_GET_PROVISIONING_STATE,
                        () => { _command.GetProvisioningState(out provisioningStateExt); },
                        (o) =>
                        {
                            Tuple<short> call = o as Tuple<short>;
                            provisioningStateExt = call.Item1;
                        },
                        () => { return new Tuple<short>(provisioningStateExt); });
                    GetComRunner().Execute(action);
                }

                provisioningState = provisioningStateExt;
            }

            /// <summary>
            /// Uncached. All three values come from one COM call and travel in one three-item
            /// tuple.
            /// </summary>
            public void GetNetworkConnectionStatus(out short connectionStatus, out short connectionType, out short connectionTrigger)
            {
                short connectionStatusExt = 0;
                short connectionTypeExt = 0;
                short connectionTriggerExt = 0;
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.PTHI_COMMANDS_GET_NETWORK_CONNECTION_STATUS,
                        () => { _command.GetNetworkConnectionStatus(out connectionStatusExt, out connectionTypeExt, out connectionTriggerExt); },
                        (o) =>
                        {
                            Tuple<short, short, short> call = o as Tuple<short, short, short>;
                            connectionStatusExt = call.Item1;
                            connectionTypeExt = call.Item2;
                            connectionTriggerExt = call.Item3;
                        },
                        () => { return Tuple.Create(connectionStatusExt, connectionTypeExt, connectionTriggerExt); });
                    GetComRunner().Execute(action);
                }

                connectionStatus = connectionStatusExt;
                connectionType = connectionTypeExt;
                connectionTrigger = connectionTriggerExt;
            }

            /// <summary>
            /// Uncached.
            /// </summary>
            public void GetUserInitiatedEnabled(out short userInitiatedStatus)
            {
                short userInitiatedStatusExt = 0;
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.PTHI_COMMANDS_GET_USER_INITIATED_ENABLED,
                        () => { _command.GetUserInitiatedEnabled(out userInitiatedStatusExt); },
                        (o) =>
                        {
                            Tuple<short> call = o as Tuple<short>;
                            userInitiatedStatusExt = call.Item1;
                        },
                        () => { return Tuple.Create(userInitiatedStatusExt); });
                    GetComRunner().Execute(action);
                }
                userInitiatedStatus = userInitiatedStatusExt;
            }

            /// <summary>
            /// Uncached. The COM method name differs in case from the wrapper's.
            /// </summary>
            public void GetWebUIState(out short webUIState)
            {
                short webUIStateExt = 0;
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.PTHI_COMMANDS_GET_WEB_UI_STATE,
                        () => { _command.getWebUIState(out webUIStateExt); },
                        (o) =>
                        {
                            Tuple<short> call = o as Tuple<short>;
                            webUIStateExt = call.Item1;
                        },
                        () => { return Tuple.Create(webUIStateExt); });
                    GetComRunner().Execute(action);
                }
                webUIState = webUIStateExt;
            }

            /// <summary>
            /// Cached key holding a string result.
            /// </summary>
            public void GetPowerPolicy(out string powerPolicy)
            {
                string powerPolicyExt = "";
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.PTHI_COMMANDS_GET_POWER_POLICY,
                        () => { _command.GetPowerPolicy(out powerPolicyExt); },
                        (o) =>
                        {
                            Tuple<string> call = o as Tuple<string>;
                            powerPolicyExt = call.Item1;
                        },
                        () => { return Tuple.Create(powerPolicyExt); });
                    GetComRunner().Execute(action);
                }
                powerPolicy = powerPolicyExt;
            }

            /// <summary>
            /// Cached key.
            /// </summary>
            public void GetLastResetReason(out short lastResetReason)
            {
                short lastResetReasonExt = 0;
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.PTHI_COMMANDS_GET_LAST_RESET_REASON,
                        () => { _command.GetLastResetReason(out lastResetReasonExt); },
                        (o) =>
                        {
                            Tuple<short> call = o as Tuple<short>;
                            lastResetReasonExt = call.Item1;
                        },
                        () => { return Tuple.Create(lastResetReasonExt); });
                    GetComRunner().Execute(action);
                }
                lastResetReason = lastResetReasonExt;
            }

            /// <summary>
            /// Cached key. Both statuses come from one COM call; the missing inner block changes
            /// nothing.
            /// </summary>
            public void GetRedirectionStatus(out short solRedirectionStatus, out short iderRedirectionStatus)
            {
                short solRedirectionStatusExt = 0;
                short iderRedirectionStatusExt = 0;

                ComRunner.ComAction action = new ComRunner.ComAction(
                    ApiId.PTHI_COMMANDS_GET_REDIRECTION_STATUS,
                    () => { _command.GetRedirectionStatus(out solRedirectionStatusExt, out iderRedirectionStatusExt); },
                    (o) =>
                    {
                        Tuple<short, short> call = o as Tuple<short, short>;
                        solRedirectionStatusExt = call.Item1;
                        iderRedirectionStatusExt = call.Item2;
                    },
                    () => { return Tuple.Create(solRedirectionStatusExt, iderRedirectionStatusExt); });
                GetComRunner().Execute(action);

                solRedirectionStatus = solRedirectionStatusExt;
                iderRedirectionStatus = iderRedirectionStatusExt;
            }

            /// <summary>
            /// Uncached.
            /// </summary>
            public void GetSystemDefenseStatus(out short systemDefenceStatus)
            {
                short systemDefenceStatusExt = 0;

                ComRunner.ComAction action = new ComRunner.ComAction(
                    ApiId.PTHI_COMMANDS_GET_SYSTEM_DEFENCE_STATUS,
                    () => { _command.GetSystemDefenseStatus(out systemDefenceStatusExt); },
                    (o) =>
                    {
                        Tuple<short> call = o as Tuple<short>;
                        systemDefenceStatusExt = call.Item1;
                    },
                    () => { return Tuple.Create(systemDefenceStatusExt); });
                GetComRunner().Execute(action);

                systemDefenceStatus = systemDefenceStatusExt;
            }

            /// <summary>
            /// connectionType sets both the COM argument and the key offset: type 0 uses key 41 and
            /// type 1 uses key 42, each merged and cached separately. Values other than 0 and 1
            /// would land on the keys of other commands.
            /// </summary>
            public void GetNetworkSettings(short connectionType, out short isDhcpEnabled, out string ipAddress,
                out string macAddress, out short linkStatus, out short wirelessControl,
                out short wirelessConfigurationEnabled)
            {
                short isDhcpEnabledExt = 0;
                string ipAddressExt = "";
                string macAddressExt = "";
                short linkStatusExt = 0;
                short wirelessControlExt = 0;
                short wirelessConfigurationEnabledExt = 0;

                ComRunner.ComAction action = new ComRunner.ComAction(
                    ApiId.PTHI_COMMANDS_GET_NETWORK_SETTINGS + connectionType,
                    () => { _command.GetNetworkSettings(connectionType, out isDhcpEnabledExt, out ipAddressExt, out macAddressExt, out linkStatusExt, out wirelessControlExt, out wirelessConfigurationEnabledExt); },
                    (o) =>
                    {
                        Tuple<short, string, string, short, short, short> call = o as Tuple<short, string, string, short, short, short>;
                        isDhcpEnabledExt = call.Item1;
                        ipAddressExt = call.Item2;
                        macAddressExt = call.Item3;
                        linkStatusExt = call.Item4;
                        wirelessControlExt = call.Item5;
                        wirelessConfigurationEnabledExt = call.Item6;
                    },
                    () => { return Tuple.Create(isDhcpEnabledExt, ipAddressExt, macAddressExt, linkStatusExt, wirelessControlExt, wirelessConfigurationEnabledExt); });
                GetComRunner().Execute(action);

                isDhcpEnabled = isDhcpEnabledExt;
                ipAddress = ipAddressExt;
                macAddress = macAddressExt;
                linkStatus = linkStatusExt;
                wirelessControl = wirelessControlExt;
                wirelessConfigurationEnabled = wirelessConfigurationEnabledExt;
            }

            /// <summary>
            /// Cached key.
            /// </summary>
            public void GetSystemUUID(out string systemUUID)
            {
                string systemUUIDExt = "";
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.PTHI_COMMANDS_GET_SYSTEM_UUID,
                        () => { _command.GetSystemUUID(out systemUUIDExt); },
                        (o) =>
                        {
                            Tuple<string> call = o as Tuple<string>;
                            systemUUIDExt = call.Item1;
                        },
                        () => { return Tuple.Create(systemUUIDExt); });
                    GetComRunner().Execute(action);
                }

                systemUUID = systemUUIDExt;
            }

            /// <summary>
            /// Session control goes straight to the command class on the caller's thread, outside
            /// _lock, without queuing.
            /// </summary>
            public void OpenUserInitiatedConnection()
            {
                _command.OpenUserInitiatedConnection();
            }

            public void CloseUserInitiatedConnection()
            {
                _command.CloseUserInitiatedConnection();
            }

            /// <summary>
            /// Direct call, not cached, unlike the IPv4 settings above.
            /// </summary>
            public void GetIPv6NetworkSettings(short connectionType, out string ipv6DefaultRouter, out string primaryDns,
                out string secondaryDns, out object response, out bool ipv6Enabled)
            {
                _command.GetIPv6NetworkSettings(connectionType, out ipv6DefaultRouter, out primaryDns, out secondaryDns, out response, out ipv6Enabled);
            }

            public void TerminateKvmSession()
            {
                _command.TerminateKVMSession();
            }

            /// <summary>
            /// Cached key. Enabled and connected come from one COM call in one tuple.
            /// </summary>
            public void GetKvmRedirectionState(out bool redirectionEnabled, out bool redirectionConnected)
            {
                bool redirectionEnabledExt = false;
                bool redirectionConnectedExt = false;
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.PTHI_COMMANDS_GET_KVM_REDIRECTION_STATE,
                        () => { _command.GetKVMRedirectionState(out redirectionEnabledExt, out redirectionConnectedExt); },
                        (o) =>
                        {
                            Tuple<bool, bool> call = o as Tuple<bool, bool>;
                            redirectionEnabledExt = call.Item1;
                            redirectionConnectedExt = call.Item2;
                        },
                        () => { return Tuple.Create(redirectionEnabledExt, redirectionConnectedExt); });
                    GetComRunner().Execute(action);
                }

                redirectionEnabled = redirectionEnabledExt;
                redirectionConnected = redirectionConnectedExt;
            }

            /// <summary>
            /// Uncached.
            /// </summary>
            public void GetSpriteLanguage(out short spriteLanguage)
            {
                short spriteLanguageExt = 0;
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.PTHI_COMMANDS_GET_SPRITE_LANGUAGE,
                        () => { _command.GetSpriteLanguage(out spriteLanguageExt); },
                        (o) =>
                        {
                            Tuple<short> call = o as Tuple<short>;
                            spriteLanguageExt = call.Item1;
                        },
                        () => { return Tuple.Create(spriteLanguageExt); });
                    GetComRunner().Execute(action);
                }
                spriteLanguage = spriteLanguageExt;
            }

            /// <summary>
            /// Not routed through the runner: it runs on the caller's thread, outside _lock, and
            /// doesn't touch the cached sprite results because none exist.
            /// </summary>
            public void SetSpriteLanguage(short spriteLanguage)
            {
                _command.SetSpriteLanguage(spriteLanguage);
            }

            /// <summary>
            /// Uncached.
            /// </summary>
            public void GetSpriteZoom(out short spriteZoom)
            {
                short spriteZoomExt = 0;
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.PTHI_COMMANDS_GET_SPRITE_ZOOM,
                        () => { _command.GetSpriteZoom(out spriteZoomExt); },
                        (o) =>
                        {
                            Tuple<short> call = o as Tuple<short>;
                            spriteZoomExt = call.Item1;
                        },
                        () => { return Tuple.Create(spriteZoomExt); });
                    GetComRunner().Execute(action);
                }
                spriteZoom = spriteZoomExt;
            }

            public void SetSpriteZoom(short spriteZoom)
            {
                _command.SetSpriteZoom(spriteZoom);
            }

            /// <summary>
            /// Uncached. Language and zoom come from a single COM call, unlike the two separate
            /// getters above.
            /// </summary>
            public void GetSpriteParameters(out short spriteLanguage, out short spriteZoom)
            {
                short spriteLanguageExt = 0;
                short spriteZoomExt = 0;
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.PTHI_COMMANDS_GET_SPRITE_PARAMETERS,
                        () => { _command.GetSpriteParameters(out spriteLanguageExt, out spriteZoomExt); },
                        (o) =>
                        {
                            Tuple<short, short> call = o as Tuple<short, short>;
                            spriteLanguageExt = call.Item1;
                            spriteZoomExt = call.Item2;
                        },
                        () => { return Tuple.Create(spriteLanguageExt, spriteZoomExt); });
                    GetComRunner().Execute(action);
                }
                spriteLanguage = spriteLanguageExt;
                spriteZoom = spriteZoomExt;
            }


            /// <summary>
            /// Uncached, so only duplicates queued at the same time share a result. The one-byte
            /// default array is what comes back if the runner is stopped.
            /// </summary>
            public void GetConfigurationInfo(out short controlMode, out short provisioningMethod, out string creationTimeStamp,
                out byte[] certificateHash)
            {
                short controlModeExt = 0;
                short provisioningMethodExt = 0;
                string creationTimeStampExt = "";
                byte[] certificateHashExt = new byte[1];
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.PTHI_COMMANDS_GET_CONFIGURATION_INFO,
                        () => { _command.GetConfigurationInfo(out controlModeExt, out provisioningMethodExt, out creationTimeStampExt, out certificateHashExt); },
                        (o) =>
                        {
                            Tuple<short, short, string, byte[]> call = o as Tuple<short, short, string, byte[]>;
                            controlModeExt = call.Item1;
                            provisioningMethodExt = call.Item2;
                            creationTimeStampExt = call.Item3;
                            // The hash is the only array in these results. Cloning gives every
                            // merged caller, including the one whose Run fetched it, its own
                            // array, while the tuple's array stays untouched for the callers after
                            // it.
                            certificateHashExt = (byte[])call.Item4.Clone();
                        },
                        () => { return Tuple.Create(controlModeExt, provisioningMethodExt, creationTimeStampExt, certificateHashExt); });
                    GetComRunner().Execute(action);
                }
                controlMode = controlModeExt;
                provisioningMethod = provisioningMethodExt;
                creationTimeStamp = creationTimeStampExt;
                certificateHash = certificateHashExt;
            }
            

            public void TerminateRemedySessions()
            {
                _command.TerminateRemedySessions();
            }

            /// <summary>
            /// Cached key. The policy is converted with a numeric cast, so both policy enums must
            /// keep matching values.
            /// </summary>
            public void GetUserConsentState(out short userConsentState, out LmsUserConsentPolicy userConsentPolicy)
            {
                short userConsentStateExt = 0;
                USER_CONSENT_POLICY userConsentPolicyExt = USER_CONSENT_POLICY.NONE;
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.PTHI_COMMANDS_GET_USER_CONSENT_STATE,
                        () => { _command.GetUserConsentState(out userConsentStateExt, out userConsentPolicyExt); },
                        (o) =>
                        {
                            Tuple<short, USER_CONSENT_POLICY> call = o as Tuple<short, USER_CONSENT_POLICY>;
                            userConsentStateExt = call.Item1;
                            userConsentPolicyExt = call.Item2;
                        },
                        () => { return Tuple.Create(userConsentStateExt, userConsentPolicyExt); });
                    GetComRunner().Execute(action);
                }
                userConsentState = userConsentStateExt;
                userConsentPolicy = (LmsUserConsentPolicy)userConsentPolicyExt;
            }

            /// <summary>
            /// Cached key. Preference, control and protection come from one COM call.
            /// </summary>
            public void GetWlanLinkInfo(out uint preference, out uint control, out uint protection)
            {
                uint preferenceExt = 0;
                uint controlExt = 0;
                uint protectionExt = 0;
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.PTHI_COMMANDS_GET_WLAN_LINK_INFO,
                        () => { _command.GetWLANLinkInfo(out preferenceExt, out controlExt, out protectionExt); },
                        (o) =>
                        {
                            Tuple<uint, uint, uint> call = o as Tuple<uint, uint, uint>;
                            preferenceExt = call.Item1;
                            controlExt = call.Item2;
                            protectionExt = call.Item3;
                        },
                        () => { return Tuple.Create(preferenceExt, controlExt, protectionExt); });
                    GetComRunner().Execute(action);
                }
                preference = preferenceExt;
                control = controlExt;
                protection = protectionExt;
            }

            /// <summary>
            /// Direct call on the caller's thread.
            /// </summary>
            public void SetLinkPreferenceToHost()
            {
                _command.SetLinkPreferenceToHost();
            }

            /// <summary>
            /// Direct call: the connection status comes straight from COM, never from the cache.
            /// </summary>
            public void InitiateUserConnection(out short userConnectionStatus)
            {
                _command.InitiateUserConnection(out userConnectionStatus);
            }

            /// <summary>
            /// Uncached.
            /// </summary>
            public void UserInitiatedPolicyRuleExists(out short policyRuleExists)
            {
                short policyRuleExistsExt = 0;
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.PTHI_COMMANDS_GET_USER_INITIATED_POLICY_RULE_EXISTS,
                        () => { _command.userInitiatedPolicyRuleExists(out policyRuleExistsExt); },
                        (o) =>
                        {
                            Tuple<short> call = o as Tuple<short>;
                            policyRuleExistsExt = call.Item1;
                        },
                        () => { return Tuple.Create(policyRuleExistsExt); });
                    GetComRunner().Execute(action);
                }
                policyRuleExists = policyRuleExistsExt;
            }

            /// <summary>
            /// Uncached.
            /// </summary>
            public void SnmpEventSubscriberExists(out short snmpSubscriberExists)
            {
                short snmpSubscriberExistsExt = 0;
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.PTHI_COMMANDS_GET_SNMP_EVENT_SUBSCRIBER_EXISTS,
                        () => { _command.snmpEventSubscriberExists(out snmpSubscriberExistsExt); },
                        (o) =>
                        {
                            Tuple<short> call = o as Tuple<short>;
                            snmpSubscriberExistsExt = call.Item1;
                        },
                        () => { return Tuple.Create(snmpSubscriberExistsExt); });
                    GetComRunner().Execute(action);
                }
                snmpSubscriberExists = snmpSubscriberExistsExt;
            }

            /// <summary>
            /// Uncached.
            /// </summary>
            public void CilaFilterCollectionSubscriptionExists(out short subscriptionExists)
            {
                short subscriptionExistsExt = 0;
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.PTHI_COMMANDS_GET_CILA_FILTER_COLLECTION_SUBSCRIPTION_EXISTS,
                        () => { _command.CILAFilterCollectionSubscriptionExists(out subscriptionExistsExt); },
                        (o) =>
                        {
                            Tuple<short> call = o as Tuple<short>;
                            subscriptionExistsExt = call.Item1;
                        },
                        () => { return Tuple.Create(subscriptionExistsExt); });
                    GetComRunner().Execute(action);
                }
                subscriptionExists = subscriptionExistsExt;
            }

            /// <summary>
            /// Always throws: callers must use UpdateScreenSettings2.
            /// </summary>
            public void UpdateScreenSettings(LmsExtendedDisplayParameters newExtendedDisplayParameters)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Copies six fields per display into the COM structure array and sends it directly,
            /// without the runner. The array is sized by DisplayParameters.Length, not by
            /// numOfDisplays, and numOfDisplays is passed to COM unchanged.
            /// </summary>
            public void UpdateScreenSettings2(LmsExtendedDisplayParameters newExtendedDisplayParameters, short numOfDisplays)
            {
                var displayParameters = newExtendedDisplayParameters.DisplayParameters;
                EXTENDED_DISPLAY_PARAMETERS_ displayParametersExt = new EXTENDED_DISPLAY_PARAMETERS_();
                displayParametersExt.DisplayParameters = new DISPLAY_PARAMETERS_[displayParameters.Length];
                for (int displayIndex = 0; displayIndex < displayParameters.Length; displayIndex++)
                {
                    displayParametersExt.DisplayParameters[displayIndex].IsActive = displayParameters[displayIndex].IsActive;
                    displayParametersExt.DisplayParameters[displayIndex].UpperLeftX = displayParameters[displayIndex].UpperLeftX;
                    displayParametersExt.DisplayParameters[displayIndex].UpperLeftY = displayParameters[displayIndex].UpperLeftY;
                    displayParametersExt.DisplayParameters[displayIndex].Pipe = displayParameters[displayIndex].Pipe;
                    displayParametersExt.DisplayParameters[displayIndex].SizeX = displayParameters[displayIndex].SizeX;
                    displayParametersExt.DisplayParameters[displayIndex].SizeY = displayParameters[displayIndex].SizeY;
                }

                _command.UpdateScreenSettings2(displayParametersExt, numOfDisplays);
            }

            /// <summary>
            /// The session type offsets the key from 49, so type 1 gives key 50. The range check in
            /// CacheEnabledFor caches all three. The COM argument is the same value cast
            /// numerically to REDIRECTION_SESSION_TYPE.
            /// </summary>
            public void GetRedirectionSessionLinkTechnology(LmsRedirectionSessionType sessionType, out short linkTechnology)
            {
                REDIRECTION_SESSION_TYPE sessionTypeExt = (REDIRECTION_SESSION_TYPE)sessionType;
                short linkTechnologyExt = 0;
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.PTHI_COMMANDS_GET_REDIRECTION_SESSION_LINK_TECHNOLOGY + (int) sessionType,
                        () => { _command.GetRedirectionSessionLinkTechnology(sessionTypeExt, out linkTechnologyExt); },
                        (o) =>
                        {
                            Tuple<short> call = o as Tuple<short>;
                            linkTechnologyExt = call.Item1;
                        },
                        () => { return Tuple.Create(linkTechnologyExt); });
                    GetComRunner().Execute(action);
                }
                linkTechnology = linkTechnologyExt;
            }

            /// <summary>
            /// Uncached.
            /// </summary>
            public void IsRebootAfterProvisioningNeeded(out bool rebootNeeded)
            {
                bool rebootNeededExt = false;
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.PTHI_COMMANDS_IS_REBOOT_AFTER_PROVISIONING_NEEDED,
                        () => { _command.IsRebootAfterProvisioningNeeded(out rebootNeededExt); },
                        (o) =>
                        {
                            Tuple<bool> call = o as Tuple<bool>;
                            rebootNeededExt = call.Item1;
                        },
                        () => { return Tuple.Create(rebootNeededExt); });
                    GetComRunner().Execute(action);
                }
                rebootNeeded = rebootNeededExt;
            }

            /// <summary>
            /// Direct call on the caller's thread.
            /// </summary>
            public void AddProxyEntry(string proxyFqdn, ushort proxyPort, byte[] gatewayMacAddress, string networkDnsSuffix)
            {
                _command.ProxyAddProxyEntry(proxyFqdn, proxyPort, gatewayMacAddress, networkDnsSuffix);
            }

            /// <summary>
            /// Direct call, unlike UserInitiatedPolicyRuleExists, which goes through the runner.
            /// </summary>
            public void UserInitiatedPolicyRuleForLocalMpsExists(out short ruleStatus)
            {
                _command.userInitiatedPolicyRuleForLocalMpsExists(out ruleStatus);
            }

            /// <summary>
            /// Both service record calls go straight to COM.
            /// </summary>
            public void GetPlatformServiceRecord(out string strPSR)
            {
                _command.GetPlatformServiceRecord(out strPSR);
            }

            public void GetPlatformServiceRecordRaw(out byte[] binPSR)
            {
                _command.GetPlatformServiceRecordRaw(out binPSR);
            }
            
            /// <summary>
            /// Uncached, so a value written by SetUPIDFeatureState shows on the next unmerged read.
            /// </summary>
            public void GetUPIDFeatureState(out bool upidState)
            {
                bool upidStateExt = false;
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.PTHI_COMMANDS_GET_UPID_FEATURE_STATE,
                        () => { _command.GetUPIDFeatureState(out upidStateExt); },
                        (o) =>
                        {
                            Tuple<bool> call = o as Tuple<bool>;
                            upidStateExt = call.Item1;
                        },
                        () => { return Tuple.Create(upidStateExt); });
                    GetComRunner().Execute(action);
                }
                upidState = upidStateExt;
            }
            
            public void SetUPIDFeatureState(bool upidState)
            {
                _command.SetUPIDFeatureState(upidState);
            }

            /// <summary>
            /// Direct call.
            /// </summary>
            public void SkuMgrQualifiedBrandEntitlements(out uint data)
            {
                _command.SkuMgrQualifiedBrandEntitlements(out data);
            }
        }

        #endregion

        #region IATDevice Wrapper

        /// <summary>
        /// GetATDeviceInfo goes through the runner under its own uncached key. GetAuditLogs calls
        /// COM directly.
        /// </summary>
        private class IATDevice_ClassWrapper : IATDevice
        {
            private readonly AT_DeviceClassRetry _command;

            public IATDevice_ClassWrapper(AT_DeviceClassRetry command)
            {
                _command = command;
            }

            public void GetATDeviceInfo(out short deviceState, out string deviceInfo)
            {
                short deviceStateExt = 0;
                string deviceInfoExt = "";
                {
                    ComRunner.ComAction action = new ComRunner.ComAction(
                        ApiId.AT_DEVICE_GET_AT_DEVICE_INFO,
                        () => { _command.GetATDeviceInfo(out deviceStateExt, out deviceInfoExt); },
                        (o) =>
                        {
                            Tuple<short, string> call = o as Tuple<short, string>;
                            deviceStateExt = call.Item1;
                            deviceInfoExt = call.Item2;
                        },
                        () => { return Tuple.Create(deviceStateExt, deviceInfoExt); });
                    GetComRunner().Execute(action);
                }
                deviceState = deviceStateExt;
                deviceInfo = deviceInfoExt;
            }

            public void GetAuditLogs(out string auditLogs)
            {
                _command.GetAuditLogs(out auditLogs);
            }
        }

        #endregion

        #region IUnsAlert Wrapper

        private partial class IUnsAlert_ClassWraper : IUnsAlert
        {
            private readonly UNSAlertClassRetry _command;
            /// <summary>
            /// Maps each interface-level handler to the COM delegate subscribed for it, so removal
            /// can detach that exact delegate instance from the Alert event.
            /// </summary>
            private Dictionary<AlertEventHandler, _IUNSAlertEvents_AlertEventHandler> _handlers = new Dictionary<AlertEventHandler, _IUNSAlertEvents_AlertEventHandler>();

            public IUnsAlert_ClassWraper(UNSAlertClassRetry command)
            {
                _command = command;
            }


            /// <summary>
            /// Direct call on the caller's thread.
            /// </summary>
            public void GetImssEventHistory(out string eventHistory)
            {
                _command.GetIMSSEventHistory(out eventHistory);
            }

            /// <summary>
            /// Custom accessors forward to AddAlertHandler and RemoveAlertHandler instead of
            /// storing the delegate in a field.
            /// </summary>
            public event AlertEventHandler OnAlertArrived
            {
                add
                {
                    AddAlertHandler(value);   
                }
                remove
                {
                    RemoveAlertHandler(value);
                }
            }

            /// <summary>
            /// A handler with no entry in the map is ignored. Otherwise the stored COM delegate is
            /// detached first and the map entry is then dropped.
            /// </summary>
            private void RemoveAlertHandler(AlertEventHandler handler)
            {
                if (!_handlers.TryGetValue(handler, out _IUNSAlertEvents_AlertEventHandler callback))
                {
                    return;
                }

                _command.Alert -= callback;
                _handlers.Remove(handler);
            }
        }

        #endregion

    }
}
