#!/usr/bin/env bash
# Starts the controller stand-in (stubs/controller.py) with both listeners on 127.0.0.1:
# plain HTTP for ioctool (-http-port, default 8080) and HTTPS on port 443 for the editor.
# It first makes a throw-away certificate for localhost with openssl and places it in Mono's
# trust store (~/.config/.mono/new-certs/Trust/<subject hash>.0), so Mono's HttpWebRequest
# accepts https://localhost/ without policy errors. Port 443 needs root.
#
#     bash stubs/start-controller.sh -user:demo -pass:secret [-http-port:8080] [-version:1.6.0.0]
set -eu
dir=${CONTROLLER_CERT_DIR:-$HOME/.cache/controller-stand-in}
mkdir -p "$dir" "$HOME/.config/.mono/new-certs/Trust"
openssl req -x509 -newkey rsa:2048 -nodes -days 7 -subj /CN=localhost \
    -addext subjectAltName=DNS:localhost -keyout "$dir/key.pem" -out "$dir/cert.pem" 2>/dev/null
cp "$dir/cert.pem" "$HOME/.config/.mono/new-certs/Trust/$(openssl x509 -subject_hash -noout -in "$dir/cert.pem").0"
exec python3 "$(dirname "$0")/controller.py" -https-port:443 -cert:"$dir/cert.pem" -key:"$dir/key.pem" "$@"
