#!/bin/bash
# Runs the already built tests with xunit's net48 console under Mono/Xvfb; arguments go to the console.
# With no arguments, the tests that drive the whole editor's plugin and sharing windows run in a process
# of their own, after the others, so that windows and settings other tests leave behind don't meet them;
# so do the tests that run forms on threads of their own: Mono sends every post of
# WindowsFormsSynchronizationContext (SmtpClient's send completions) to the thread that built the
# process's first control, and X11 queues on several threads meet badly.
# Under load Mono's WinForms now and then loses a race of the editor's worker threads with its windows
# (a dialog built on a worker thread, an X11 window already destroyed), so a process that fails or hangs
# runs once more; a job that is broken fails both times.
# ALSA_CONFIG_PATH gives the system sounds a null device (null-sound.conf).
conf="$(cd "$(dirname "$0")" && pwd)/null-sound.conf"
cd "$(dirname "$0")/bin/Debug/net48" || exit 1
runner=$(find "$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')" -path '*xunit.runner.console/2.9.3/tools/net48/xunit.console.exe' | head -1)
run() { ALSA_CONFIG_PATH="$conf" MONO_IOMAP=all timeout -k 10 8m xvfb-run -a mono "$runner" Dranefen.Tests.dll -noshadow -parallel none "$@"; }
if [ $# -gt 0 ]; then run "$@"; exit; fi
own="-class Dranefen.Tests.AppPluginsTests -class Dranefen.Tests.AppShareTests"
threads=""
for c in FolderTreeView ImageFoldersTreeView PathChooser PrintPreview ImagesFlowPanel FolderSuggest InvokeManager; do
  threads="$threads -class Dranefen.Tests.${c}Tests"
done
again() { run "$@" || { echo "== failed, once more: $*"; run "$@"; }; }
again ${own//-class/-noclass} ${threads//-class/-noclass} && again $own && again $threads
