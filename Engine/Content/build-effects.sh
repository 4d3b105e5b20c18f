#!/bin/bash
# Rebuilds every .fx under this folder (or the folder given) into the compiled .xnb beside it (kept in the repo, so
# builds and tests never need this). x86_64 only: MonoGame's effect compiler needs Microsoft's
# fxc.exe under Wine, as ../../../shared/tools/effects/README.md describes.
set -e
here="$(cd "$(dirname "$0")" && pwd)"
fxc="${FXC_DIR:-$HOME/.fxc}"
if [ ! -f "$fxc/fxc.exe" ]; then
    command -v wine >/dev/null || { apt-get update && apt-get install -y --no-install-recommends wine wine64; }
    tmp="$(mktemp -d)"
    printf '%s\n' '<Project Sdk="Microsoft.NET.Sdk"><PropertyGroup><TargetFramework>net10.0</TargetFramework></PropertyGroup>' \
        '<ItemGroup><PackageDownload Include="Microsoft.Windows.SDK.CPP" Version="[10.0.26100.9169]" /></ItemGroup></Project>' > "$tmp/fxc.csproj"
    dotnet restore "$tmp/fxc.csproj"
    mkdir -p "$fxc"
    cp ~/.nuget/packages/microsoft.windows.sdk.cpp/10.0.26100.9169/c/bin/10.0.26100.0/x64/{fxc.exe,d3dcompiler_47.dll} "$fxc/"
    cp "$here/../../../shared/tools/effects/wine64" "$fxc/" 2>/dev/null || cp /work/shared/tools/effects/wine64 "$fxc/"
    chmod +x "$fxc/wine64"
fi
export PATH="$fxc:$PATH" MGFXC_WINE_PATH="${MGFXC_WINE_PATH:-$HOME/.winefx}"
out="$(mktemp -d)"
list="$out/effects.mgcb"
printf '/outputDir:%s\n/intermediateDir:%s\n/platform:DesktopGL\n/profile:Reach\n' "$out/bin" "$out/obj" > "$list"
src="$(cd "${1:-$here}" && pwd)"
cd "$src"
find . -name '*.fx' | sed 's|^\./||' | while read -r fx; do
    printf '#begin %s\n/importer:EffectImporter\n/processor:EffectProcessor\n/build:%s;%s\n' "$fx" "$src/$fx" "$fx" >> "$list"
done
dotnet mgcb "/@:$list"
find . -name '*.fx' | sed 's|^\./||' | while read -r fx; do
    cp "$out/bin/${fx%.fx}.xnb" "$src/${fx%.fx}.xnb"
done
rm -rf "$out"
