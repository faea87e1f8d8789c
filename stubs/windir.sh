#!/bin/sh
# Stand-in for a Windows folder: lays DIR with IIS's appcmd.exe and ASP.NET's aspnet_regiis.exe as small
# scripts that append their own name and arguments to DIR/calls.log. Start the program with windir=DIR/
# (trailing slash): each Windows path under it is then one file inside DIR, such as DIR/\system32\inetsrv\appcmd.exe.
mkdir -p "$1"
dir=$(cd "$1" && pwd)
for tool in 'system32\inetsrv\appcmd.exe' 'Microsoft.NET\Framework\v4.0.30319\aspnet_regiis.exe'
do
    printf '#!/bin/sh\nprintf "%%s\\n" "%s $*" >> "%s/calls.log"\n' "${tool##*[\\]}" "$dir" > "$dir/\\$tool"
    chmod +x "$dir/\\$tool"
done
